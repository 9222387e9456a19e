/*
 * A Grid that slides up and down on its own vertical translate. A tap on the bar's own surface
 * toggles it, Hide and AutoHide close it, and Reset sets it closed without animation. Every step
 * goes through SetState, which raises StateChanged. Animation callbacks complete a move only if no
 * other move began in the meantime. An optional tip element can be made the Grid's first child,
 * and closing the bar removes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CydaLin.Cherry.Controls
{
    /// <summary>
    /// 页面底部可展开的工具栏，点击收起的工具栏将其展开，展开后可在其上方显示提示面板
    /// </summary>
    public class BottomBar : Grid
    {
        private const int AnimationMilliseconds = 250;

        /// <summary>
        /// 收起时露出的高度
        /// </summary>
        private const double CollapsedHeight = 30;

        /// <summary>
        /// Tip element currently shown, kept so the next SetTipContent call or a close can remove
        /// it from Children.
        /// </summary>
        private UIElement tipContent;

        /// <summary>
        /// 状态每次改变时引发
        /// </summary>
        public event EventHandler StateChanged;

        public BottomBarState State { get; private set; }

        /// <summary>
        /// 是否正在显示提示面板
        /// </summary>
        public bool IsShowTipPanel
        {
            get { return tipContent != null; }
        }

        public BottomBar()
        {
            // Starts in the closed state. No transform is set yet, so the bar sits at its laid-out
            // position until the first slide.
            State = BottomBarState.HidedBottomBar;
            this.Tap += new EventHandler<GestureEventArgs>(BottomBar_Tap);
        }

        /// <summary>
        /// Only a tap on the bar itself, not one that comes up from its buttons or tip panel, opens
        /// or closes it.
        /// </summary>
        private void BottomBar_Tap(object sender, GestureEventArgs e)
        {
            // Taps that bubble up from child elements carry that child as OriginalSource and are
            // ignored. A null source still toggles the bar.
            if (e.OriginalSource != null && e.OriginalSource != this)
            {
                return;
            }

            // A bar that is still sliding down turns round and opens. A bar that is opening or
            // already open closes.
            if (State == BottomBarState.HidingBottomBar || State == BottomBarState.HidedBottomBar)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// 展开工具栏
        /// </summary>
        private void Show()
        {
            SetState(BottomBarState.ShowingBottomBar);
            // Slides Y from HiddenOffset to 0, which is fully up. If Hide runs before the
            // animation ends, State is no longer ShowingBottomBar and the callback changes
            // nothing.
            PagerHelper.Slide(this, true, HiddenOffset, 0, AnimationMilliseconds, null, () =>
            {
                if (State == BottomBarState.ShowingBottomBar)
                {
                    SetState(BottomBarState.ShowedBottomBar);
                }
            });
        }

        /// <summary>
        /// 收起工具栏，同时关闭提示面板
        /// </summary>
        public void Hide()
        {
            if (State == BottomBarState.HidingBottomBar || State == BottomBarState.HidedBottomBar)
            {
                return;
            }

            // The tip element is removed at once, before the slide starts.
            SetTipContent(null);
            SetState(BottomBarState.HidingBottomBar);
            PagerHelper.Slide(this, true, 0, HiddenOffset, AnimationMilliseconds, null, () =>
            {
                if (State == BottomBarState.HidingBottomBar)
                {
                    SetState(BottomBarState.HidedBottomBar);
                }
            });
        }

        /// <summary>
        /// 不经动画直接收起
        /// </summary>
        public void Reset()
        {
            SetTipContent(null);
            // Drops the TranslateTransform that Slide installs. A slide still running when Reset
            // is called finds the state changed, so its callback does nothing.
            this.RenderTransform = null;
            SetState(BottomBarState.HidedBottomBar);
        }

        /// <summary>
        /// 触摸开始于工具栏以外时收起工具栏
        /// </summary>
        public void AutoHide(UIElement source)
        {
            // Walks the logical Parent chain from the touched element. Reaching the bar means the
            // touch began inside it, so the bar stays open.
            for (FrameworkElement element = source as FrameworkElement; element != null; element = element.Parent as FrameworkElement)
            {
                if (element == this)
                {
                    return;
                }
            }

            Hide();
        }

        /// <summary>
        /// 设置工具栏上方的提示面板，null关闭面板
        /// </summary>
        public void SetTipContent(UIElement content)
        {
            if (tipContent != null)
            {
                this.Children.Remove(tipContent);
            }

            tipContent = content;

            if (content != null)
            {
                // Index 0 makes the tip the Grid's first child, so the bar's other children draw
                // over it where they overlap.
                this.Children.Insert(0, content);
            }
        }

        private double HiddenOffset
        {
            // How far to slide down so that only CollapsedHeight stays visible. An ActualHeight of
            // 100 gives 70; a bar shorter than 30, or one not yet measured, gives 0.
            get { return Math.Max(ActualHeight - CollapsedHeight, 0); }
        }

        private void SetState(BottomBarState state)
        {
            // State is set before the event is raised, so handlers read the new value.
            State = state;

            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
    }
}
