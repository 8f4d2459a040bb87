/*
 * Shows one text with an ellipsis when it does not fit, and offers the full text as a tooltip only
 * when it is actually cut off. The tooltip is bound to the block's own Text through
 * TextWrappingConverter, which passes the text and a count of 80 to WrappingOver.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Core.UI
{
    public class AutoTipTextBlock : TextBlock
    {
        public AutoTipTextBlock()
        {
            this.TextTrimming = TextTrimming.CharacterEllipsis;

            BindingOperations.SetBinding(this, ToolTipProperty,
                new Binding()
                {
                    Source = this,
                    Path = new PropertyPath(nameof(Text)),
                    Converter = new TextWrappingConverter()
                });
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            if (this.TextTrimming != TextTrimming.None)
            {
                // Setting Handled to true cancels the tooltip, so it opens only when the measured
                // text is wider than the block.
                e.Handled = !this.IsTextTrimmed();
            }
        }

        private bool IsTextTrimmed()
        {
            Typeface typeface = new Typeface(this.FontFamily, this.FontStyle,
                        this.FontWeight, this.FontStretch);
            FormattedText formattedText = new FormattedText(this.Text,
                        CultureInfo.CurrentCulture, this.FlowDirection,
                        typeface, this.FontSize, this.Foreground);

            // Measures the whole text on one line in the block's font. For example, text 250 wide
            // in a block 200 wide counts as trimmed.
            return formattedText.Width > this.ActualWidth;
        }


    }

    [ValueConversion(typeof(bool), typeof(bool))]
    public class TextWrappingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                System.Globalization.CultureInfo culture)
        {
            int count = 80;
            return (value as string).WrappingOver(count);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Removes every CRLF pair, and a null input gives null through the ?. operator.
            return (value as string)?.Replace("\r\n", "");
        }
    }

}
