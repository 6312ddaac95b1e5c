using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace CALNORA.CatalogueVersion3.Core.GUI
{
    /// <summary>
    /// The animations of the catalogue's icons. An update icon turns while an update runs.
    /// </summary>
    public static class CatalogueAnimations
    {
        private static readonly Duration UpdateRotationDuration = new Duration(TimeSpan.FromSeconds(2));

        /// <summary>
        /// Turns the icon around its centre until StopUpdateAnimation.
        /// </summary>
        public static void StartUpdateAnimation(Rectangle updateIcon)
        {
            RotateTransform rotation = new RotateTransform();
            updateIcon.RenderTransformOrigin = new Point(0.5, 0.5);
            updateIcon.RenderTransform = rotation;

            DoubleAnimation animation = new DoubleAnimation(0, 360, UpdateRotationDuration);
            animation.RepeatBehavior = RepeatBehavior.Forever;
            rotation.BeginAnimation(RotateTransform.AngleProperty, animation);
        }

        /// <summary>
        /// Stops the turning and puts the icon back upright.
        /// </summary>
        public static void StopUpdateAnimation(Rectangle updateIcon)
        {
            RotateTransform rotation = updateIcon.RenderTransform as RotateTransform;
            if (rotation != null)
            {
                rotation.BeginAnimation(RotateTransform.AngleProperty, null);
            }
        }
    }
}
