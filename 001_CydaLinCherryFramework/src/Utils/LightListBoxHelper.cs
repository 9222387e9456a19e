/*
 * Turns the ListBox's vertical compression visual states into callbacks for reaching the top or
 * bottom while scrolling. DetectCompressionStates stores the list box and both actions. On its
 * first call only, it finds the ScrollViewer inside the list box through UIHelper. It then takes
 * that viewer's first visual child, looks up its "VerticalCompression" state group and subscribes
 * to state changes. The subscription then calls whichever actions are stored at that moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CydaLin.Cherry.Framework.Utils
{
    public class LightListBoxHelper
    {
        ListBox instance;
        private Action compressionBottomAction;
        private Action compressionTopAction;
        private bool alreadyHookedScrollEvents;

        /// <summary>
        /// Later calls only replace the stored list box and actions; the existing subscription then
        /// calls the new actions.
        /// </summary>
        public void DetectCompressionStates(ListBox lb , Action topAction,Action bottomAction)        
        {
            instance = lb;
            compressionTopAction = topAction;
            compressionBottomAction = bottomAction;

            if (alreadyHookedScrollEvents)
                return;
            // The flag is set before the lookup, so the search is attempted once per helper
            // instance whether or not a group is found.
            alreadyHookedScrollEvents = true;
            
                var view = (ScrollViewer)UIHelper.FindElementRecursive(instance
                    , typeof(ScrollViewer));
                if (view != null)
                {
                    // The state groups are read from the ScrollViewer's first visual child.
                    var cl = VisualTreeHelper.GetChild(view, 0) as FrameworkElement;
                    if (cl != null)
                    {
                        var vgroup = UIHelper.FindVisualState(cl, "VerticalCompression");
                        if (vgroup != null)
                        {
                            vgroup.CurrentStateChanging += vgroup_CurrentStateChanging;

                        }
                    }
                }            
            
        }

        /// <summary>
        /// Each state name is checked on its own, and a null action is skipped.
        /// </summary>
        void vgroup_CurrentStateChanging(object sender, System.Windows.VisualStateChangedEventArgs e)
        {
          
                if (e.NewState.Name == "CompressionTop" && compressionTopAction != null)
                {
                    compressionTopAction();
                }
                if (e.NewState.Name == "CompressionBottom" && compressionBottomAction != null)
                {
                    compressionBottomAction();
                }

        }
    }
}
