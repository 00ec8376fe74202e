/*
 * Adds pinch-to-zoom to its Content, scaling around the pinch point with the scale kept at 1 or
 * more. Translation is clamped between zero and the extra size that scaling adds. Pan offsets
 * carry over between gestures and are stored only when a gesture completes.
 */
using System;
using Xamarin.Forms.Internals;
using Xamarin.Forms;


namespace GarsaLix.UserControl
{
    public class PinchZoomContainer : ContentView
    {
        double currentScale = 1;
        double startScale = 1;
        double xOffset = 0;
        double yOffset = 0;

        public PinchZoomContainer ()
        {
            PinchGestureRecognizer pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
                // A top-left anchor gives scale and translation one shared origin, which the math
                // below relies on.
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            if (e.Status == GestureStatus.Running)
            {
                // e.Scale is the change since the last update, so 1.05 at a startScale of 2 adds
                // 0.1.
                currentScale += (e.Scale - 1) * startScale;
                currentScale = Math.Max(1, currentScale);

                double renderedX = Content.X + xOffset;
                double deltaX = renderedX / Width;
                double deltaWidth = Width / (Content.Width * startScale);
                // ScaleOrigin is relative to the container; subtracting the content's rendered
                // offset and rescaling turns it into a fraction of the unscaled content.
                double originX = ((e.ScaleOrigin.X) - deltaX) * deltaWidth;

                double renderedY = Content.Y + yOffset;
                double deltaY = renderedY / Height;
                double deltaHeight = Height / (Content.Height * startScale);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                double targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
                double targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

                // With width 100 and scale 2 the X translation stays within [-100, 0], so the left
                // edge never moves right of its start nor further left than the width zoom added.
                Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
                Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);
                Content.Scale = currentScale;
            }
            if (e.Status == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
