/*
 * Gives any UIElement a "Click" handler that fires on a tap, built from manipulation events.
 * Setting the attached Click property hooks ManipulationStarted and ManipulationCompleted on that
 * element. The start handler records where the manipulation began. The completed handler records
 * where it ended. If the two points are close enough, it reads the handler back from the element
 * and calls it. Both points live in static fields, so every element using the property shares
 * them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CydaLin.Cherry.Framework.Utils
{
    public class ClickHelper
    {
        /// <summary>
        /// Written by the started handler and read by the completed handler; shared by all elements
        /// that have Click set.
        /// </summary>
        private static Point startPoint;
        private static Point endPoint;


        public static readonly DependencyProperty ClickProperty =
            DependencyProperty.RegisterAttached("Click", typeof(RoutedEventHandler), typeof(ClickHelper), new PropertyMetadata(OnClickChanged));

        public static RoutedEventHandler GetClick(DependencyObject obj)
        {
            return (RoutedEventHandler)obj.GetValue(ClickProperty);
        }

        public static void SetClick(DependencyObject obj, RoutedEventHandler value)
        {
            obj.SetValue(ClickProperty, value);
        }

        /// <summary>
        /// Counts as a tap only when both axes moved strictly under 10 units: a move of (9, 9) is a
        /// tap, (10, 0) is not.
        /// </summary>
        public static bool IsClick(Point startPoint, Point endPoint)
        {
            double x = Math.Abs(endPoint.X - startPoint.X);
            double y = Math.Abs(endPoint.Y - startPoint.Y);

            if (x < 10 && y < 10)
                return true;
            return false;
        }

        /// <summary>
        /// Removing before adding keeps one subscription per element however often Click is set.
        /// Targets that are not UIElements are ignored. Clearing the value leaves the handlers
        /// attached, and they then find no handler and do nothing.
        /// </summary>
        public static void OnClickChanged(DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            var element = obj as UIElement;
            if (element != null)
            {
                element.ManipulationStarted -= element_ManipulationStarted;
                element.ManipulationCompleted -= element_ManipulationCompleted;
                element.ManipulationStarted += element_ManipulationStarted;
                element.ManipulationCompleted += element_ManipulationCompleted;
            }
        }

        private static void element_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {            
            endPoint = e.ManipulationOrigin;
            if (IsClick(startPoint,endPoint))
            {
                var clickEvent = (sender as UIElement).GetValue(ClickProperty) as RoutedEventHandler;
                if (clickEvent != null)
                {
                    // The handler receives null event args, so it must not read from them.
                    clickEvent(sender, null);
                }
            }
        }

        private static void element_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            startPoint = e.ManipulationOrigin;
        }
    
    }
}
