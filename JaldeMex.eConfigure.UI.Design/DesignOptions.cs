/*
 * Holds design-surface settings as WPF dependency properties so they can be bound and styled.
 * SceneMode and CanDraw are plain flags defaulting to false, while ShowCompatibility and Zoom
 * forward each effective value change to a CLR event so non-binding code can react. Zoom is also
 * clamped to a fixed range before it is stored.
 */
using System.Windows;

namespace JaldeMex.Omega.UI.Design
{
    public class DesignOptions : DependencyObject
    {
        public static readonly DependencyProperty SceneModeProperty =
            DependencyProperty.Register("SceneMode", typeof (bool), typeof (DesignOptions),
                new PropertyMetadata(false));

        public static readonly DependencyProperty CanDrawProperty =
            DependencyProperty.Register("CanDraw", typeof (bool), typeof (DesignOptions),
                new PropertyMetadata(false));
        

        #region Show compatibilityr

        /// <summary>
        /// The change callback runs only when the effective value actually changes, so setting true
        /// twice raises ShowCompatibilityChanged once.
        /// </summary>
        public static readonly DependencyProperty ShowCompatibilityProperty =
            DependencyProperty.Register("ShowCompatibility", typeof (bool), typeof (DesignOptions),
                new FrameworkPropertyMetadata(false, (s, e) =>
                {
                    ((DesignOptions) s).ShowCompatibilityChanged?.Invoke(s, e);
                }));

        public bool SceneMode
        {
            get
            {
                return (bool) GetValue(SceneModeProperty);
            }
            set
            {
                SetValue(SceneModeProperty, value);
            }
        }

        public bool CanDraw
        {
            get
            {
                return (bool)GetValue(CanDrawProperty);
            }
            set
            {
                SetValue(CanDrawProperty, value);
            }
        }

        public bool ShowCompatibility
        {
            get
            {
                return (bool)GetValue(ShowCompatibilityProperty);
            }

            set
            {
                SetValue(ShowCompatibilityProperty, value);
            }
        }

        public event DependencyPropertyChangedEventHandler ShowCompatibilityChanged;

        #endregion

        #region Zoom

        private const double ZoomLowerLimit = 0.1;
        private const double ZoomUpperLimit = 10;

        public double Zoom
        {
            get
            {
                return (double)GetValue(ZoomProperty);
            }
            set
            {
                SetValue(ZoomProperty, value);
            }
        }

        /// <summary>
        /// Clamps into [0.1, 10]: 0.05 becomes 0.1, 25 becomes 10, and 2.5 is kept. NaN fails both
        /// comparisons and is returned unchanged.
        /// </summary>
        private static double CoerceZoomToAllowedRange(double zoom)
        {
            if (zoom < ZoomLowerLimit)
            {
                return ZoomLowerLimit;
            }

            if (zoom > ZoomUpperLimit)
            {
                return ZoomUpperLimit;
            }

            return zoom;
        }

        /// <summary>
        /// WPF runs the coerce callback before the change callback, so ZoomChanged reports the
        /// clamped value in NewValue. With Zoom already at 10, setting 25 coerces to 10, so nothing
        /// changes and no event fires.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof (double), typeof (DesignOptions),
                new FrameworkPropertyMetadata(1.0, (s, e) =>
                    {
                        ((DesignOptions)s).ZoomChanged?.Invoke(s, e);
                    }, (d, v) => CoerceZoomToAllowedRange((double)v)));

        /// <summary>
        /// Raised with the DesignOptions instance as sender; with no subscribers the
        /// null-conditional invoke does nothing.
        /// </summary>
        public event DependencyPropertyChangedEventHandler ZoomChanged;


        #endregion
    }
}
