/*
 * A BoxView subclass that adds a bindable double, BadgeCornerRadius, which defaults to 0 and binds
 * two-way by default. This class only stores the value and does not draw anything with it.
 */
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views.BadgeCirclePlugin
{
    public class CircleView : BoxView
    {
        public static readonly BindableProperty BadgeCornerRadiusProperty =
            BindableProperty.Create("BadgeCornerRadius", typeof(double), typeof(CircleView), default(double), BindingMode.TwoWay);

        public double BadgeCornerRadius
        {
            get { return (double)GetValue(BadgeCornerRadiusProperty); }
            set
            {
                SetValue(BadgeCornerRadiusProperty, value);
            }
        }
    }
}
