/*
 * Renders a list of TileSection items as up to eight titled tiles, plus a larger hot-section tile
 * when the first item is a hot thread. Setting ItemsSource runs UpdateData, which stamps a new
 * state token, queues title and visibility updates on the dispatcher, and clears all images.
 * LoadImages must be called afterwards to fetch cover images, and image callbacks carrying an
 * older token are dropped. When a hot item leads, it fills the border and grid i shows item i+1,
 * so tap and menu indices are shifted by one. Taps and context-menu actions pass the chosen
 * SectionData to commands on the main view model.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class TileSectionTemplate : UserControl
    {
        public List<TileSection> ItemsSource
        {
            get { return (List<TileSection>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ItemsSource.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(List<TileSection>), typeof(TileSectionTemplate), new PropertyMetadata(null, OnItemsSourceChanged));


        /// <summary>
        /// Runs whenever ItemsSource changes to a different value, including null, so the layout is
        /// rebuilt when the list instance is replaced. Changing the contents of the same list in
        /// place does not trigger it.
        /// </summary>
        static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var user = d as TileSectionTemplate;
            user.UpdateData();
        }

        /// <summary>
        /// Index-aligned lists of the eight tile slots: the same index in grids, lbls and images
        /// refers to one tile. The layout, image loading, grid_Tap and menu lookups all rely on
        /// this order.
        /// </summary>
        private List<Grid> grids;
        private List<TextBlock> lbls;
        private List<Image> images;
        /// <summary>
        /// Token set to DateTime.Now.Ticks by each UpdateData. Section image callbacks capture it
        /// when loading starts and apply their result only if it still matches. For example,
        /// LoadImages captures T1, ItemsSource is then replaced and stamps T2, so a late download
        /// started under T1 is ignored.
        /// </summary>
        private long itemsSourceState;
        /// <summary>
        /// Running hot-section pan animation, or null. It is stopped before a new one starts and
        /// whenever images are cleared.
        /// </summary>
        private Storyboard sbImage;

        public TileSectionTemplate()
        {
            InitializeComponent();
            InitializeList();
            Loaded += TileSectionTemplate_Loaded;
            Unloaded += TileSectionTemplate_Unloaded;
        }

        private void TileSectionTemplate_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void TileSectionTemplate_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Collects the named XAML elements into the index-aligned lists. It must run after
        /// InitializeComponent, which creates those elements.
        /// </summary>
        private void InitializeList()
        {
            grids = new List<Grid>();
            grids.Add(grid_0);
            grids.Add(grid_1);
            grids.Add(grid_2);
            grids.Add(grid_3);
            grids.Add(grid_4);
            grids.Add(grid_5);
            grids.Add(grid_6);
            grids.Add(grid_7);

            lbls = new List<TextBlock>();
            lbls.Add(lblTitle_0);
            lbls.Add(lblTitle_1);
            lbls.Add(lblTitle_2);
            lbls.Add(lblTitle_3);
            lbls.Add(lblTitle_4);
            lbls.Add(lblTitle_5);
            lbls.Add(lblTitle_6);
            lbls.Add(lblTitle_7);

            images = new List<Image>();
            images.Add(imageSection_0);
            images.Add(imageSection_1);
            images.Add(imageSection_2);
            images.Add(imageSection_3);
            images.Add(imageSection_4);
            images.Add(imageSection_5);
            images.Add(imageSection_6);
            images.Add(imageSection_7);
        }

        /// <summary>
        /// True only for a non-empty list whose first item is a hot thread. This is the condition
        /// that shifts tile indices by one.
        /// </summary>
        private bool hasHotSecion
        {
            get
            {
                if (ItemsSource != null && ItemsSource.Count > 0 && ItemsSource[0].IsHotThread)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A null or empty list collapses the whole control, but the token is still updated, so
        /// pending callbacks from the previous list are dropped. Otherwise titles are laid out and
        /// every image is reset. Images are not fetched here; LoadImages does that.
        /// </summary>
        public void UpdateData()
        {
            itemsSourceState = DateTime.Now.Ticks;

            var sections = ItemsSource;
            if (sections == null || sections.Count == 0)
            {
                Visibility =  System.Windows.Visibility.Collapsed;
                return;
            }

            Visibility = System.Windows.Visibility.Visible;
            if (sections[0].IsHotThread)
            {
                // Removing the handler before adding it keeps it attached only once when the same
                // hot item is assigned again.
                sections[0].PropertyChanged -= hotSection_PropertyChanged;
                sections[0].PropertyChanged +=hotSection_PropertyChanged;
                InitializeWithHotSection(sections);
            }
            else
            {
                InitializeWithOutHotSection(sections);
            }
            // This runs before the queued title updates, because those are dispatched
            // asynchronously.
            ClearImages();
        }

        /// <summary>
        /// When the hot item's status changes, refreshes both hot title blocks with the same text
        /// and starts loading its image if one is named.
        /// </summary>
        void hotSection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (hasHotSecion && ItemsSource[0].HotStatus!=null)
            {
                lblHotTitleBlack.Text = ItemsSource[0].HotStatus.Title;
                lblHotTitleWhite.Text = ItemsSource[0].HotStatus.Title;

                if(!String.IsNullOrEmpty(ItemsSource[0].HotStatus.Img))
                {
                    LoadHotSectionImage(ItemsSource[0].HotStatus.Img);
                }
            }
        }

      
        /// <summary>
        /// A copy cached in isolated storage is used directly as the source. On a cache miss, the
        /// remote target is requested and StoreUrl is set to the local path. Unlike section images,
        /// the result is applied without checking itemsSourceState.
        /// </summary>
        private void LoadHotSectionImage(string img)
        {
            string storeUrl = ImageHelper.GetImageStoreUrl(Constants.CoverPage, img);
            ImageTask task = new ImageTask();
            if (IsolatedStorageFileUtils.FileExists(storeUrl))
            {
                task.DownLoadUrl = storeUrl;
            }
            else
            {
                task.DownLoadUrl = ImageHelper.GetTarget(img, 450);
                task.StoreUrl = storeUrl;
            }
            task.Complated += (sender, e) =>
            {
                if (e.DLoadSource != null)
                {
                    imageHotSection.Source = e.DLoadSource;
                    GoImageAnimation(); 
                }
            };
            ImageDLoader.DownLoad(task);
        }

        /// <summary>
        /// Replaces any running pan animation with a fresh one. The Completed handler clears the
        /// field, so later callers see no active storyboard.
        /// </summary>
        private void GoImageAnimation()
        {
            if (sbImage != null)
            {
                sbImage.Stop();
            }
            sbImage = GetHotThreadSB();
            sbImage.Completed += (sender, e) =>
            {
                sbImage = null;
            };
            sbImage.Begin();
        }

        /// <summary>
        /// Builds the vertical pan for the hot image: it holds at 0 until 1s, slides linearly to
        /// -70 by 7s, then holds until 8s. AutoReverse makes one cycle 16s, and RepeatBehavior(2)
        /// runs it twice, 32s in total. It animates TranslateY on the image's RenderTransform, so
        /// that transform must be a CompositeTransform.
        /// </summary>
        Storyboard GetHotThreadSB()
        {
            var sb = new Storyboard();
            sb.AutoReverse = true;
            sb.RepeatBehavior = new RepeatBehavior(2);

            var transY = new DoubleAnimationUsingKeyFrames();
            var keyFrame1 = new SplineDoubleKeyFrame { Value =0, KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1)) };
            var keyFrame2 = new SplineDoubleKeyFrame { Value =-70, KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(7)) };
            var keyFrame3 = new SplineDoubleKeyFrame { Value =-70, KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(8)) };

            transY.KeyFrames.Add(keyFrame1);
            transY.KeyFrames.Add(keyFrame2);
            transY.KeyFrames.Add(keyFrame3);
            sb.Children.Add(transY);

            Storyboard.SetTarget(transY, this.imageHotSection.RenderTransform);
            Storyboard.SetTargetProperty(transY, new PropertyPath(CompositeTransform.TranslateYProperty));

            return sb;
        }

        /// <summary>
        /// Sets the hot titles and puts the loading placeholder, read from the
        /// CherryImageHotThreadLoading application resource, into the hot image.
        /// </summary>
        private void UpdateHotSection()
        {
            if (hasHotSecion && ItemsSource[0].HotStatus != null)
            {
                lblHotTitleBlack.Text = ItemsSource[0].HotStatus.Title;
                lblHotTitleWhite.Text = ItemsSource[0].HotStatus.Title;
            }

            if (imageHotSection != null)
            {
                imageHotSection.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageHotThreadLoading"] as string, UriKind.Relative));
            }
        }

        /// <summary>
        /// With a hot item, the border shows sections[0] and only grids 0 to 5 are used, each
        /// showing sections[index+1]; grids 6 and 7 are always hidden. For example, 3 sections give
        /// visible grids 0 and 1 and collapsed grids 2 to 5.
        /// </summary>
        private void InitializeWithHotSection(List<TileSection> sections)
        {
            borderHotSection.Visibility = Visibility.Visible;
            grids[6].Visibility = Visibility.Collapsed;
            grids[7].Visibility = Visibility.Collapsed;

            UpdateHotSection();

            for (int i = 0; i < grids.Count - 2; i++)
            {
                // Copies the loop variable so each queued action sees its own index.
                int index = i;
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if ((index + 1) < sections.Count)
                        {
                            grids[index].Visibility = Visibility.Visible;
                            lbls[index].Text = sections[index + 1].SectionData.Title;
                        }
                        else
                        {
                            grids[index].Visibility = Visibility.Collapsed;
                        }
                    }));
            }
        }

        /// <summary>
        /// Without a hot item, all eight grids map one to one onto sections. Items beyond the
        /// eighth are not shown, and slots past the end of the list are collapsed.
        /// </summary>
        private void InitializeWithOutHotSection(List<TileSection> sections)
        {
            borderHotSection.Visibility = Visibility.Collapsed;

            for (int i = 0; i < grids.Count; i++)
            {
                int index = i;
                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (index < sections.Count)
                        {
                            grids[index].Visibility = Visibility.Visible;
                            lbls[index].Text = sections[index].SectionData.Title;
                        }
                        else
                        {
                            grids[index].Visibility = Visibility.Collapsed;
                        }
                    }));
            }
        }

        /// <summary>
        /// Loads the hot image when one is named, then fills images 0 to 5 from sections 1 to 6.
        /// For example, with 4 sections, images 0 to 2 get sections 1 to 3.
        /// </summary>
        private void LoadImageWithHotSection(List<TileSection> sections)
        {
            if (hasHotSecion && ItemsSource[0].HotStatus != null)
            {
                if (!String.IsNullOrEmpty(ItemsSource[0].HotStatus.Img))
                {
                    LoadHotSectionImage(ItemsSource[0].HotStatus.Img);
                }
            }

            // Captures the current token so the callbacks can detect a later UpdateData.
            long state = itemsSourceState;
            for (int i = 0; i < images.Count - 2; i++)
            {
                if (i + 1 < sections.Count)
                {
                    LoadSectionImage(sections[i + 1], images[i], state);
                }
            }
        }

        private void LoadImageWithOutHotSection(List<TileSection> sections)
        {
            // No hot tile is shown in this layout, so any pan animation is stopped.
            if (sbImage != null)
            {
                sbImage.Stop();
                sbImage = null;
            }
            long state = itemsSourceState;
            for (int i = 0; i < images.Count; i++)
            {
                if (i < sections.Count)
                {
                    LoadSectionImage(sections[i], images[i], state);
                }
            }
        }

        /// <summary>
        /// Reuses an image already stored on SectionData. Otherwise it reads the local cover if
        /// that file exists, or downloads the remote cover with StoreUrl set. A successful result
        /// is stored back on SectionData, so later calls take the fast path.
        /// </summary>
        private void LoadSectionImage(TileSection tileSecion, Image image, long state)
        {
            if (tileSecion.SectionData.IsImageLoaded)
            {
                image.Source = tileSecion.SectionData.ImgSource;
                return;
            }
            var storeUrl = SectionHelper.GetSectionCoverLocalImage(tileSecion.SectionData);
            ImageTask task = new ImageTask();
            if (IsolatedStorageFileUtils.FileExists(storeUrl))
            {
                task.DownLoadUrl = storeUrl;
            }
            else
            {
                task.DownLoadUrl = SectionHelper.GetSectionCoverImage(tileSecion.SectionData);
                task.StoreUrl = storeUrl;
            }
            task.Complated += (sender, e) =>
                {
                    // The completion is passed to the UI thread before the token check and the
                    // image assignment.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (itemsSourceState == state)
                        {
                            tileSecion.SectionData.SetImgSource((BitmapSource)e.DLoadSource);
                            image.Source = e.DLoadSource;
                        }
                    }));
                };
            task.Faild += (sender, e) =>
            {
                // On failure, a bundled default image is shown and also stored on SectionData
                // through SetImgSource.
                if (itemsSourceState == state)
                {
                    var defaultImage = new BitmapImage(new Uri("/Assets/Images/Generic/default_big_section_image.png", UriKind.Relative));
                    tileSecion.SectionData.SetImgSource(defaultImage);
                    image.Source = defaultImage;
                }
            };
            ImageDLoader.DownLoad(task);
        }

        /// <summary>
        /// Fetches images for the current list. Call it after ItemsSource is set, because
        /// UpdateData clears them. Does nothing for a null or empty list.
        /// </summary>
        public void LoadImages()
        {
            var sections = ItemsSource;
            if (sections == null || sections.Count == 0)
            {
                return;
            }
            if (sections[0].IsHotThread)
            {
                LoadImageWithHotSection(sections);
            }
            else
            {
                LoadImageWithOutHotSection(sections);
            }
        }

        /// <summary>
        /// Empties all eight tile images, stops the pan animation and restores the hot-section
        /// loading placeholder.
        /// </summary>
        public void ClearImages()
        {
            for (int i = 0; i < images.Count; i++)
            {
                images[i].Source = null;
            }

            if (sbImage != null)
            {
                sbImage.Stop();
                sbImage = null;
            }

            if (imageHotSection!=null)
            {
                this.imageHotSection.Source = new BitmapImage(new Uri(Application.Current.Resources["CherryImageHotThreadLoading"] as string, UriKind.Relative));
            }
        }

        /// <summary>
        /// The hot border always stands for ItemsSource[0].
        /// </summary>
        private void borderHotSection_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ViewModelLocator.Instance.MainVM.SectionSelectCommand.Execute(ItemsSource[0].SectionData);
        }

        private void grid_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var grid = sender as Grid;
            // IndexOf gives the tapped slot. With a hot item, the slot is one behind its section,
            // so grid 0 opens sections[1].
            int index = this.grids.IndexOf(grid);
            if(index!=-1)
            {
                if(hasHotSecion)
                {
                    index++;
                }
                
                ViewModelLocator.Instance.MainVM.SectionSelectCommand.Execute(ItemsSource[index].SectionData);
            }
        }


        private void menuItemMoveToFirst_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            var tileSection = GetTileSectionFromMenuItem(item);
            if (tileSection != null)
            {
                ViewModelLocator.Instance.MainVM.MoveToFirstCommand.Execute(tileSection.SectionData);
            }
        }

        private void menuItemCancel_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            var tileSection = GetTileSectionFromMenuItem(item);
            if (tileSection != null)
            {
                ViewModelLocator.Instance.MainVM.DeleteCommand.Execute(tileSection.SectionData);
            }
        }

        private void menuItemPinToStart_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            var tileSection = GetTileSectionFromMenuItem(item);
            if (tileSection != null)
            {
                ViewModelLocator.Instance.MainVM.PinToStartCommand.Execute(tileSection.SectionData);
            }
        }

        /// <summary>
        /// Maps a menu item's Tag to a section. A tag that parses as -1 selects the first item with
        /// no shift. Other indices are shifted by one when a hot item leads, as in grid_Tap.
        /// Returns null for a missing tag or an index past the end of the list.
        /// </summary>
        private TileSection GetTileSectionFromMenuItem(MenuItem item)
        {
            if (item.Tag==null)
            {
                return null;
            }
            int index = -1;
            int.TryParse(item.Tag.ToString(), out index);
            if (index == -1)
            {
                index = 0;
            }
            else if (hasHotSecion)
            {
                index++;
            }
            if (ItemsSource != null && index < ItemsSource.Count)
            {
                return ItemsSource[index];
            }
            return null;
        }
    }
}
