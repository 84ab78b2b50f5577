/*
 * Base panel that can be scaled uniformly, with the transform created only when Scale is first
 * set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.Panels
{
    public abstract class ScalePanel : Panel
    {
        private ScaleTransform scaleTransform;

        protected ScalePanel() 
        {
        }

        public double Scale
        {
            get
            {
                // Until Scale is set there is no transform, so 1.0 is reported; after that ScaleX
                // stands for both axes.
                return scaleTransform == null ? 1.0 : scaleTransform.ScaleX;
            }
            set
            {
                if (scaleTransform == null)
                {
                    scaleTransform = new ScaleTransform();
                }

                scaleTransform.ScaleX = value;
                scaleTransform.ScaleY = value;
                // As a RenderTransform, the scale changes how the panel draws, not the size layout
                // gives it.
                RenderTransform = scaleTransform;
            }
        }
    }
}
