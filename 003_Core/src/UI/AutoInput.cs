/*
 * Declares a templated WPF input control that takes its look from a default style keyed to its own
 * type and exposes its settings as dependency properties for that template to bind to. Value,
 * Required and ReadOnly bind two-way by default, so a plain XAML binding writes edits back to its
 * source. Label, LabelWidth and TextWidth are one-way unless the binding gives a mode. The control
 * itself is not focusable, which leaves keyboard focus to whatever the template puts inside it.
 */
using Core.UI.Common;
using System.Windows;

namespace Core.UI
{
    public class AutoInput : ComponentBase
    {
        /// <summary>
        /// Label is typed object, so it can carry text or other content, and it starts as the
        /// string "Label" until set.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register("Label", typeof(object), typeof(AutoInput), new PropertyMetadata("Label", OnLabelChanged));

        private static void OnLabelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AutoInput).SetCurrentValue(LabelProperty, e.NewValue);
        }

        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>
        /// The metadata gives no default, so Value starts as null. BindsTwoWayByDefault makes a
        /// binding without a Mode update its source when the control changes Value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
               DependencyProperty.Register("Value", typeof(string), typeof(AutoInput), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnValueChanged, BindsTwoWayByDefault = true });

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AutoInput).Value = e.NewValue as string;
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// No default is given, so Required starts as false, the default of bool.
        /// </summary>
        public static readonly DependencyProperty RequiredProperty =
                DependencyProperty.Register("Required", typeof(bool), typeof(AutoInput), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnRequiredChanged, BindsTwoWayByDefault = true });

        private static void OnRequiredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AutoInput).Required = (bool)e.NewValue;
        }

        public bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly DependencyProperty ReadOnlyProperty =
        DependencyProperty.Register("ReadOnly", typeof(bool), typeof(AutoInput), new FrameworkPropertyMetadata() { PropertyChangedCallback = OnReadOnlyChanged, BindsTwoWayByDefault = true });

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AutoInput).ReadOnly = (bool)e.NewValue;
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }


        /// <summary>
        /// LabelWidth and TextWidth are typed object but default to the doubles 160.0 and 300.0.
        /// Because they are object, they accept any value, and whatever reads them must cope with
        /// values other than double.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty =
        DependencyProperty.Register("LabelWidth", typeof(object), typeof(AutoInput), new PropertyMetadata(160.0, OnLabelWithChanged));

        private static void OnLabelWithChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AutoInput).SetCurrentValue(LabelWidthProperty, e.NewValue);
        }
        public object LabelWidth
        {
            get { return GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        public static readonly DependencyProperty TextWidthProperty =
       DependencyProperty.Register("TextWidth", typeof(object), typeof(AutoInput), new PropertyMetadata(300.0, OnTextWithChanged));
        private static void OnTextWithChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AutoInput).SetCurrentValue(TextWidthProperty, e.NewValue);
        }
        public object TextWidth
        {
            get { return GetValue(TextWidthProperty); }
            set { SetValue(TextWidthProperty, value); }
        }




        public AutoInput()
        {
            // With Focusable false, tabbing and clicks pass focus on to the focusable parts of the
            // template instead of stopping on this outer control.
            this.Focusable = false;
        }
        static AutoInput()
        {
            // Without this override, WPF keeps looking up the base type's default style. With it,
            // a theme style targeting AutoInput supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoInput), new FrameworkPropertyMetadata(typeof(AutoInput)));
        }

    }
}
