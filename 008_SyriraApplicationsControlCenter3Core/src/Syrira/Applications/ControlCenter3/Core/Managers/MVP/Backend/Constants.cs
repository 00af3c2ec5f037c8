namespace Syrira.Applications.ControlCenter3.Core.Managers.MVP.Backend
{
    public static class Constants
    {
        public const int c_iMinutesInAnHour = 60;
    }
}
