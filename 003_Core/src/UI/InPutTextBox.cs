/*
 * Declares a templated WPF labelled text input whose settings are dependency properties for its
 * default style's template to bind to: a string Label, a Watermark, widths and a computed
 * LabelTextWidth. Value, Required and ReadOnly bind two-way by default, and the rest are one-way
 * unless a binding says otherwise. The control leaves focus to its template's parts and picks its
 * own default style in the static constructor.
 */
using System.Windows;
using Core.UI.Common;

namespace Core.UI
{
    public class InPutTextBox : ComponentBase
    {
        /// <summary>
        /// Typed string, so only text can be assigned, with "Label" as the default.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
       DependencyProperty.Register("Label", typeof(string), typeof(InPutTextBox), new PropertyMetadata("Label", OnLabelChanged));

        private static void OnLabelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as InPutTextBox).SetCurrentValue(LabelProperty, e.NewValue);
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
          DependencyProperty.Register("Watermark", typeof(string), typeof(InPutTextBox), new PropertyMetadata("", OnWatermarkChanged));

        private static void OnWatermarkChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as InPutTextBox).SetCurrentValue(WatermarkProperty, e.NewValue);
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// No default is given, so Value starts as null. Two-way binding by default sends edits
        /// back to the bound source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(string), typeof(InPutTextBox), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnValueChanged, BindsTwoWayByDefault = true });

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InPutTextBox).Value = e.NewValue as string;
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty RequiredProperty =
       DependencyProperty.Register("Required", typeof(bool), typeof(InPutTextBox), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnRequiredChanged, BindsTwoWayByDefault = true });

        private static void OnRequiredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InPutTextBox).Required = (bool)e.NewValue;
        }

        public bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly DependencyProperty ReadOnlyProperty =
        DependencyProperty.Register("ReadOnly", typeof(bool), typeof(InPutTextBox), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnReadOnlyChanged, BindsTwoWayByDefault = true });

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as InPutTextBox).ReadOnly = (bool)e.NewValue;
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }


        public static readonly DependencyProperty LabelWidthProperty =
        DependencyProperty.Register("LabelWidth", typeof(object), typeof(InPutTextBox), new PropertyMetadata(160.0, OnLabelWithChanged));
        private static void OnLabelWithChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as InPutTextBox).SetCurrentValue(LabelWidthProperty, e.NewValue);
        }
        public object LabelWidth
        {
            get { return GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        /// <summary>
        /// Converts LabelWidth to text and then to double through ToSafeString and ToSafeDouble,
        /// then takes 25 off when the result is above 25. The default 160.0 gives 135, while 20
        /// stays 20. It is a plain property, so it is recomputed on each read.
        /// </summary>
        public double LabelTextWidth { get { var width = GetValue(LabelWidthProperty).ToSafeString("").ToSafeDouble(); return width > 25 ? width - 25 : width; } }
        /// <summary>
        /// Defaults to NaN, which WPF reads as automatic sizing if the value reaches a Width. The
        /// text part then sizes by content or layout unless a width is given.
        /// </summary>
        public static readonly DependencyProperty TextWidthProperty =
       DependencyProperty.Register("TextWidth", typeof(object), typeof(InPutTextBox), new PropertyMetadata(double.NaN, OnTextWithChanged));
        private static void OnTextWithChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as InPutTextBox).SetCurrentValue(TextWidthProperty, e.NewValue);
        }
        public object TextWidth
        {
            get { return GetValue(TextWidthProperty); }
            set { SetValue(TextWidthProperty, value); }
        }

        /// <summary>
        /// Defaults to 200.0 and is typed object like the other widths.
        /// </summary>
        public static readonly DependencyProperty TextMinWidthProperty =
DependencyProperty.Register("TextMinWidth", typeof(object), typeof(InPutTextBox), new PropertyMetadata(200.0, OnTextMinWidthChanged));
        private static void OnTextMinWidthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as InPutTextBox).SetCurrentValue(TextMinWidthProperty, e.NewValue);
        }
        public object TextMinWidth
        {
            get { return GetValue(TextMinWidthProperty); }
            set { SetValue(TextMinWidthProperty, value); }
        }



        public InPutTextBox()
        {
            // Focus goes to the template's inner parts, not to this outer control.
            this.Focusable = false;
        }
        static InPutTextBox()
        {
            // Points the default style lookup at InPutTextBox, so its own theme style supplies the
            // template instead of the base type's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InPutTextBox), new FrameworkPropertyMetadata(typeof(InPutTextBox)));
        }
    }
}
