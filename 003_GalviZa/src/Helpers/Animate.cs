/*
 * Spins a view endlessly, turning it to 360 degrees over two seconds, then snapping instantly back
 * to zero.
 */
using System;
using Xamarin.Forms;

namespace GalviZa.Helpers
{
    public class Animate
    {
        public static async void RotateAnimate(View view)
        {
            while (true)
            {
                await view.RotateTo(360, 2000);
                await view.RotateTo(0, 0);
            }
        }
    }
}
