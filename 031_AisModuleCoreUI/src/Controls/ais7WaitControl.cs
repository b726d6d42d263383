/*
 * Sets up a spinning loading circle with a fixed style of 60 dark gray spokes, optionally scaled
 * by a factor. Show makes it visible and sets Active, while Hide stops the timer, clears Active,
 * blocks for 200 ms and only then hides it.
 */
using System;
using System.Drawing;
using System.Threading;

namespace AisModuleCoreUI.Controls
{
    public class ais7WaitControl : ais7LoadingCircle
    {
        public ais7WaitControl()
        {
            this.StylePreset = StylePresets.IE7;
            NumberSpoke = 60;
            SpokeThickness = 4;
            InnerCircleRadius = 17;
            OuterCircleRadius = 21;
            RotationSpeed = 20;
            Color = Color.DarkGray;
            Size = new Size(65, 65);

            Active = true;
        }

        public void Show()
        {
            base.Show();
            Start();
        }
        public void Hide()
        {
            Stop();
            base.Hide();
        }
        public ais7WaitControl(double sizeK)
        {
            this.StylePreset = StylePresets.IE7;
            NumberSpoke = 60;
            SpokeThickness = 4;
            InnerCircleRadius = Convert.ToInt32(17 * sizeK);
            OuterCircleRadius = Convert.ToInt32(21 * sizeK);
            RotationSpeed = 20;
            Color = Color.DarkGray;
            // Radii scale with sizeK but the side never goes below 65: sizeK 2 gives radii 34 and
            // 42 on 130x130, while 0.5 gives 8 and 10 (halves round to even) on 65x65.
            int side = Math.Max(65, Convert.ToInt32(65 * sizeK));
            Size = new Size(side, side);

            Active = true;
        }

        public void Start()
        {
            Active = true;
        }

        public void Stop()
        {
            StopTimer();
            Active = false;
            Thread.Sleep(200);
        }
    }
}
