// Stand-in for the chart library's WPF package (OxyPlot.Wpf 2.0), which is not served here. It
// holds only the elements the Control Center's XAML and code use: a Plot with its Axes and Series,
// a CategoryAxis with Labels, a ColumnSeries with Items, Title and LabelFormatString, and the
// OxyPlot.Series.ColumnItem that the served OxyPlot.Core 2.2.0 no longer has. InvalidatePlot draws
// the columns plainly: one bar per item, scaled to the largest value, with its label and value.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OxyPlot.Series
{
	/// <summary>
	/// One column of a column series; OxyPlot.Core 2.2 folded columns into its bar items, so the
	/// column item is the bar item under the name the code uses.
	/// </summary>
	public class ColumnItem : BarItem
	{
		public ColumnItem(double value, int categoryIndex = -1) : base(value, categoryIndex)
		{
		}
	}
}

namespace OxyPlot.Wpf
{
	/// <summary>
	/// The category axis under the columns: its labels name the columns in order.
	/// </summary>
	public class CategoryAxis : FrameworkElement
	{
		public IList<string> Labels { get; set; } = new List<string>();

		/// <summary>
		/// The gap between two columns, as a share of one column's width.
		/// </summary>
		public double GapWidth { get; set; } = 1;
	}


	/// <summary>
	/// A series of columns, one per item; LabelFormatString formats the value written on each.
	/// </summary>
	public class ColumnSeries : FrameworkElement
	{
		public IList<OxyPlot.Series.ColumnItem> Items { get; } = new List<OxyPlot.Series.ColumnItem>();

		public string Title { get; set; }

		public string LabelFormatString { get; set; }
	}


	/// <summary>
	/// The chart: draws the columns of its series over the labels of its first category axis.
	/// </summary>
	public class Plot : Control
	{
		static readonly Brush ColumnFill = Brushes.SteelBlue;

		/// <summary>
		/// Inside a button of a wrap panel a chart is given only its header's width, so the stand-in
		/// asks for a width of its own unless the view sets one.
		/// </summary>
		static Plot()
		{
			WidthProperty.OverrideMetadata(typeof(Plot), new FrameworkPropertyMetadata(300d));
		}

		public Collection<CategoryAxis> Axes { get; } = new Collection<CategoryAxis>();

		public Collection<ColumnSeries> Series { get; } = new Collection<ColumnSeries>();


		/// <summary>
		/// Redraws the chart from the current items and labels; the chart reads them only here,
		/// as the real one does.
		/// </summary>
		public void InvalidatePlot(bool updateData = true)
		{
			InvalidateVisual();
		}


		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			if (Background != null)
			{
				drawingContext.DrawRectangle(Background, null, new Rect(0, 0, ActualWidth, ActualHeight));
			}

			IList<string> labels = Axes.Count > 0 ? Axes[0].Labels : null;
			double gapWidth = Axes.Count > 0 ? Axes[0].GapWidth : 1;
			Brush textBrush = Foreground ?? Brushes.Black;
			double textHeight = FontSize * 1.5;
			double plotHeight = Math.Max(0, ActualHeight - 2 * textHeight);

			foreach (ColumnSeries series in Series)
			{
				int count = series.Items.Count;
				if (count == 0)
				{
					continue;
				}
				double maxValue = 0;
				foreach (var item in series.Items)
				{
					maxValue = Math.Max(maxValue, item.Value);
				}

				// Each column takes one share of the width and each gap GapWidth shares.
				double slotWidth = ActualWidth / count;
				double columnWidth = slotWidth / (1 + gapWidth);
				for (int i = 0; i < count; i++)
				{
					double value = series.Items[i].Value;
					double height = maxValue > 0 ? plotHeight * value / maxValue : 0;
					double left = i * slotWidth + (slotWidth - columnWidth) / 2;
					double top = textHeight + plotHeight - height;
					drawingContext.DrawRectangle(ColumnFill, null, new Rect(left, top, columnWidth, height));

					string valueText = string.Format(CultureInfo.CurrentCulture, series.LabelFormatString ?? "{0}", value);
					DrawCenteredText(drawingContext, valueText, i * slotWidth, slotWidth, top - textHeight, textBrush);
					if (labels != null && i < labels.Count)
					{
						DrawCenteredText(drawingContext, labels[i], i * slotWidth, slotWidth, textHeight + plotHeight, textBrush);
					}
				}
			}
		}


		private void DrawCenteredText(DrawingContext drawingContext, string text, double left, double width, double top, Brush brush)
		{
			var formattedText = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, brush, 1.0);
			drawingContext.DrawText(formattedText, new Point(left + (width - formattedText.Width) / 2, top));
		}
	}
}
