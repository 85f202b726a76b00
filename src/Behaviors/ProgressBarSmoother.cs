/*
 * Animates a ProgressBar's Value toward each new SmoothValue instead of jumping: setting the
 * attached property starts a five-second DoubleAnimation from the old value to the new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace WindowsFirewallControl.Behaviors
{
	public class ProgressBarSmoother
	{
		public static readonly DependencyProperty SmoothValueProperty =
			DependencyProperty.RegisterAttached("SmoothValue", typeof(double), typeof(ProgressBarSmoother), new PropertyMetadata(default(double), OnSmoothValueChanged));

		public static double GetSmoothValue(DependencyObject obj) => (double)obj.GetValue(SmoothValueProperty);

		public static void SetSmoothValue(DependencyObject obj, double value) => obj.SetValue(SmoothValueProperty, value);

		private static void OnSmoothValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The target must be a ProgressBar, because the as cast is used without a check;
			// Compose adds this animation after any one still running instead of replacing it.
			var animation = new DoubleAnimation((double)e.OldValue, (double)e.NewValue, new TimeSpan(0, 0, 0, 0, 5000));
			(d as ProgressBar).BeginAnimation(RangeBase.ValueProperty, animation, HandoffBehavior.Compose);
		}
	}
}
