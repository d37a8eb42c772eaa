/*
 * Hosts the application's main window: a tab container with its own title bar. Connect takes the
 * AudioClient and its settings. Once loaded, the window wires the template's minimize and close
 * buttons to events, marks demo mode in the title, strips focus rectangles from the logical tree
 * and applies a background style. IAddChild.AddChild hands children to a ContainmentController
 * built over this window, which implements the container methods that create, insert and remove
 * tab items. The selected tab index is kept in a shared session object so ReInitiailize can
 * restore it, and key and mouse previews record in a global flag whether the last input came from
 * the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Handlers.Containers;
using SmartAudio.Core.Interfaces;
using SmartAudio3;

namespace SmartAudio.Torritix
{
    public partial class MainWindow : Handler, IAddChild, IApplicationTitleBar, IHandlerContainer<TabItem>, IMainWindow
    {
        #region Constructors

        public MainWindow()
            : base("Torritix Main Window")
        {
            InitializeComponent();

            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
            Loaded += MainWindow_Loaded;
            // The controller receives this window, so IAddChild.AddChild can delegate to it.
            _containerController = new ContainmentController<TabItem>(this);

            // Start by assuming mouse input; the preview handlers below update the flag on each
            // key or mouse press.
            TempGlobals.g_IsKeyboardCommand = false;
        }




        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Button wiring waits for Loaded because the buttons are found by name inside the
            // applied title-bar template.
            AttachWindowControls();

            // The drag area is the top 50 pixels across the width at load time; nothing updates it
            // if the window is resized later.
            _titleRect = new Rect(0, 0, ActualWidth, 50);

            if (((SmartAudioApp)Application.Current).IsDemoMode)
            {
                // The title text block lives inside the title bar's template, so it is found by
                // name there and not through a field.
                ControlTemplate t = _titleBar.Template;
                var txtBlock = t.FindName("_appTitle", _titleBar) as TextBlock;

                txtBlock.Text += " (Demo Mode)";
            }

            // Walks the whole logical tree from the window so that no control draws a dashed
            // keyboard focus rectangle.
            HideBindingBox(this);

            // Relies on Connect having set _audioClient before the window loads. A bordered window
            // gets the SABackground resource style; a borderless one keeps the default background.
            if (_audioClient.ClientManager.ApplicationController.ApplicationWindowStyle != SmartAudioWindowStyle.NoBorder)
            {
                var background = (Style)Resources["SABackground"];

                _mainWindowBackground.Style = background;
            }
        }

        /// <summary>
        /// Recursive: clears FocusVisualStyle on each Control, then descends into logical children;
        /// objects that are not DependencyObjects, such as strings, end the recursion. Each level
        /// catches its own errors, so a failure while listing one node's children is logged and
        /// does not stop the walk of that node's siblings.
        /// </summary>
        void HideBindingBox(object root)
        {
            try
            {
                var c = root as Control;

                if (c != null)
                {
                    c.FocusVisualStyle = null;
                }

                if (root is DependencyObject)
                {
                    try
                    {
                        foreach (object o in LogicalTreeHelper.GetChildren((DependencyObject)root))
                        {
                            HideBindingBox(o);
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("MainWindow::HideBindingBox()", Severity.Error, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::HideBindingBox()", Severity.Error, ex);
            }
        }

        void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The point is taken relative to the window itself, so it compares directly with
            // _titleRect, edges included. For example, a press at (200, 30) raises the drag and
            // one at (200, 60) does not, and only when dragging is enabled and subscribed.
            Point pt = e.GetPosition((UIElement)sender);
            if (pt.X >= _titleRect.X && pt.X <= _titleRect.Right)
                if (pt.Y >= _titleRect.Y && pt.Y <= _titleRect.Bottom)
                    if (EnableDragging && OnDragWindow != null)
                        OnDragWindow(this);
        }

        /// <summary>
        /// Missing template parts are skipped. Calling this more than once attaches the click
        /// handlers again.
        /// </summary>
        public void AttachWindowControls()
        {
            ControlTemplate t = _titleBar.Template;

            var minimize = t.FindName("_minimize", _titleBar) as Button;
            if (minimize != null)
                minimize.Click += minimize_Click;

            var close = t.FindName("_close", _titleBar) as Button;
            if (close != null)
                close.Click += close_Click;
        }

        public override bool Connect(object objectToConnect)
        {
            // The client and settings are stored before base.Connect. If _settings stays null,
            // _mainTab_SelectionChanged stops saving the selected tab.
            _audioClient = objectToConnect as AudioClient;

            if (_audioClient != null && _audioClient.ClientManager != null)
            {
                _settings = _audioClient.ClientManager.Settings;
            }

            return base.Connect(objectToConnect);
        }

        void close_Click(object sender, RoutedEventArgs e)
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate to invoke.
            var temp = OnCloseWindow;
            if (temp != null)
                temp(this);
        }

        void minimize_Click(object sender, RoutedEventArgs e)
        {
            var temp = OnMinimizeWindow;
            if (temp != null)
                temp(this);
        }

        #endregion Constructors
        #region Public Methods

        void IAddChild.AddChild(object value)
        {
            _containerController.AddChild(value);
        }

        public bool AddChildItem(TabItem handler)
        {
            // Appends the tab item and always reports success.
            _mainTab.Items.Add(handler);
            return true;
        }

        void IAddChild.AddText(string text)
        {
            // Plain text becomes a tab with no header whose content is a TextBlock holding that
            // text.
            TabItem item = new TabItem();
            TextBlock txtBlock = new TextBlock();
            txtBlock.Text = text;
            item.Content = txtBlock;
            _mainTab.Items.Add(item);
        }

        #endregion Public Methods

        #region Properties

        public override string DisplayName
        {
            get { return "Torritix Audio"; }
        }

        #endregion Properties

        

        #region Data Members

        

        Rect _titleRect;
        SmartAudioSettings _settings;
        AudioClient _audioClient;

        #endregion Data Members

        #region Events

        #region IApplicationTitleBar Events

        public event TitleBarDragHandler OnDragWindow;
        public event MinimizeHandler OnMinimizeWindow;
        public event CloseHandler OnCloseWindow;

        /// <summary>
        /// Whether a press on the title strip drags the window; a page turns it off while it drags
        /// something of its own.
        /// </summary>
        public bool EnableDragging { get; set; } = true;

        #endregion IApplicationTitleBar Events

        #endregion Events

        #region Methods

        #region Public Methods

        public bool RemoveChild(Handler handler)
        {
            // First looks for the tab whose content is the handler, then for the handler itself as
            // an item, so both wrapped and directly added handlers are found. Returns false if
            // neither is present.
            object item = _mainTab.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == handler) ?? (object)handler;
            if (!_mainTab.Items.Contains(item))
                return false;
            _mainTab.Items.Remove(item);
            return true;
        }

        public bool RemoveAt(int index)
        {
            // The index must lie within the item count, or ItemCollection.RemoveAt throws.
            _mainTab.Items.RemoveAt(index);
            return true;
        }

        #endregion Public Methods

        /// <summary>
        /// Wraps a handler in a borderless SmartAudioTabItem whose header is the handler's
        /// DisplayName. FindResource throws when the SmartAudioTabItem resource is missing; that is
        /// logged and the item is returned unstyled. The handler with Ordinal 1 is flagged as the
        /// first tab, but only when the style was applied.
        /// </summary>
        public TabItem CreateChildItem(Handler handler)
        {
            SmartAudioTabItem item = new SmartAudioTabItem();
            item.BorderThickness = new Thickness(0);
            item.FocusVisualStyle = null;
            item.AudioClient = handler.AudioClient;
            item.Header = handler.DisplayName;
            item.Content = handler;

            try
            {
                if (FindResource("SmartAudioTabItem") != null)
                {
                    item.Style = (Style)FindResource("SmartAudioTabItem");

                    if (handler.Ordinal == 1)
                    {
                        item.IsFirstTab = true;
                    }
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("TabContainer::AddChild()", Severity.Error, "Failed to Add Child", e);
            }

            return item;
        }


        public void Clear()
        {
            _mainTab.Items.Clear();
        }
        public int InserChildItem(TabItem handler, int index)
        {
            _mainTab.Items.Insert(index, handler);
            // Returns the item count after the insert, not the position of the new item.
            return _mainTab.Items.Count;
        }

        public bool RemoveChild(TabItem handler)
        {
            // Always reports true.
            _mainTab.Items.Remove(handler);
            return true;
        }
        void _mainTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Saves each new selection into the shared session data, but only once Connect has
            // found settings.
            if (_settings != null)
            {
                ActivePage = _mainTab.SelectedIndex;
            }
        }



        /// <summary>
        /// Forces the active tab to reload by selecting another tab and then switching back. With 4
        /// tabs and saved page 2 it selects 0 and then 2; with saved page 0 it selects 3 and then
        /// 0; with one tab and page 0 both steps pick 0. Each switch passes through
        /// _mainTab_SelectionChanged, so the saved page briefly holds the temporary index before it
        /// is restored. Nothing happens when the saved page is out of range or there are no tabs.
        /// </summary>
        public void ReInitiailize()
        {
            try
            {
                int activeTab = ActivePage;
                if (activeTab < _mainTab.Items.Count && _mainTab.Items.Count > 0)
                {
                    _mainTab.SelectedIndex = activeTab != 0 ? 0 : Math.Max(_mainTab.Items.Count - 1, 0);
                    SmartAudioLog.Log("MainWindow::ReInitialize()", Severity.Info, "Temporarily switched to page " + _mainTab.SelectedIndex);
                    _mainTab.SelectedIndex = activeTab;
                    SmartAudioLog.Log("MainWindow::ReInitialize()", Severity.Info, "Switched Back to active page " + _mainTab.SelectedIndex);

                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::ReInitiailize()", Severity.Error, "Error in ReInitialize()", ex);
            }
        }

        /// <summary>
        /// Session object behind ActivePage, fetched and cached on first access.
        /// </summary>
        GlobalSessionData _globalSessionData;

        /// <summary>
        /// The saved page lives in the shared "TorritixGlobal" session object. It is looked up once
        /// and cached. If the lookup or the cast fails, the getter logs the error and returns 0,
        /// and the setter drops the value.
        /// </summary>
        public int ActivePage
        {
            get
            {
                int activePage = 0;
                try
                {
                    if (_globalSessionData == null)
                    {
                        _globalSessionData = (GlobalSessionData)_audioClient.ClientManager.GlobalObjects["TorritixGlobal"];
                    }

                    activePage = _globalSessionData.ActiveItem;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MainWindow::ActivePage() {get}", Severity.Error, ex);
                }

                return activePage;
            }
            set
            {
                try
                {
                    if (_globalSessionData == null)
                    {
                        _globalSessionData = (GlobalSessionData)_audioClient.ClientManager.GlobalObjects["TorritixGlobal"];
                    }
                    _globalSessionData.ActiveItem = value;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MainWindow::ActivePage() {set}", Severity.Error, ex);
                }
            }
        }

        public void SelectPage(int page)
        {
            try
            {
                // Pages beyond the last tab are ignored, and nothing is selected when there are no
                // tabs.
                if (page < _mainTab.Items.Count && _mainTab.Items.Count > 0)
                {
                    _mainTab.SelectedIndex = page;
                }

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::SelectPage()", Severity.Error, "Failed to select page", ex);
            }
        }

        public void ReactivateDefaultPage()
        {
            // Reloads the saved page first and then selects the first tab; when settings are
            // present, SelectionChanged also stores 0 as the saved page.
            try
            {
                ReInitiailize();
                SelectPage(0);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MainWindow::ReactivateDefaultPage()", Severity.Error, "Failed to select page 0", ex);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Set before the event tunnels on, so later handlers can tell key-driven actions from
            // mouse clicks.
            TempGlobals.g_IsKeyboardCommand = true;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            TempGlobals.g_IsKeyboardCommand = false;
            base.OnPreviewMouseDown(e);
        }
        #endregion Methods

        #region IActivateControl Members

        /// <summary>
        /// Selects the tab that is the given control, if it is one of the items. It then asks the
        /// parent, when that parent implements IActivateControl, to activate this window in turn. A
        /// control that is not an item, such as this window, is only forwarded to the parent.
        /// </summary>
        public override void ActivateHandler(object control)
        {
            var index = _mainTab.Items.IndexOf(control);

            if (index != -1)
            {
                _mainTab.SelectedIndex = index;
            }

            IActivateControl activateControl = Parent as IActivateControl;

            if (activateControl != null)
            {
                activateControl.ActivateHandler(this);
            }
        }

        public override void ActivateHandler()
        {
            ActivateHandler(this);
        }

        #endregion

        /// <summary>
        /// Created in the constructor; receives the children added through IAddChild.AddChild.
        /// </summary>
        ContainmentController<TabItem> _containerController;

    }
}
