// Stand-in for the Office-style ribbon control (System.Windows.Forms.Ribbon and its tabs, panels,
// buttons, text boxes, separators and orb menu), which is outside code that no package registry
// serves. Only the members that frmDSMInterface uses are here. The ribbon paints its orb and tab
// headers, switches tabs on a click, and hosts real Buttons and TextBoxes for the items of the
// active tab's panels, so it works under Mono's WinForms as well as on .NET.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonWindowMode { InsideWindow, NonClientAreaCustomDrawn, NonClientAreaGlass }

    public enum RibbonArrowDirection { Up, Down, Right, Left }

    public enum RibbonButtonStyle { Normal, DropDown, SplitDropDown }

    /// <summary>A collection that tells its owner about every item added to it.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        private readonly Action<T> _adopt;

        internal RibbonCollection(Action<T> adopt) { _adopt = adopt; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _adopt(item);
        }
    }

    public class Ribbon : Control
    {
        private const int StripHeight = 26;
        private const int OrbWidth = 34;
        private readonly RibbonCollection<RibbonTab> _tabs;
        private readonly RibbonOrbDropDown _orbDropDown = new RibbonOrbDropDown();
        private readonly RibbonQuickAccessToolbar _quickAccessToolbar = new RibbonQuickAccessToolbar();
        private RibbonTab _activeTab;
        private Image _orbImage;
        private bool _minimized;
        private int _tabSpacing = 6;
        private int _laidOutHeight;

        public event EventHandler ActiveTabChanged;

        public Ribbon()
        {
            _tabs = new RibbonCollection<RibbonTab>(AdoptTab);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.FromArgb(191, 219, 255);
            Dock = DockStyle.Top;
        }

        public RibbonCollection<RibbonTab> Tabs { get { return _tabs; } }
        public RibbonOrbDropDown OrbDropDown { get { return _orbDropDown; } }
        public RibbonQuickAccessToolbar QuickAcessToolbar { get { return _quickAccessToolbar; } }
        public RibbonWindowMode BorderMode { get; set; }

        public Image OrbImage
        {
            get { return _orbImage; }
            set { _orbImage = value; Invalidate(); }
        }

        /// <summary>A minimized ribbon shows its tab headers only.</summary>
        public bool Minimized
        {
            get { return _minimized; }
            set { _minimized = value; Relayout(); }
        }

        public int TabSpacing
        {
            get { return _tabSpacing; }
            set { _tabSpacing = value; Invalidate(); }
        }

        /// <summary>Setting a different tab shows its panels and raises ActiveTabChanged.</summary>
        public RibbonTab ActiveTab
        {
            get { return _activeTab; }
            set
            {
                if (value == _activeTab || !_tabs.Contains(value)) return;
                _activeTab = value;
                Relayout();
                if (ActiveTabChanged != null) ActiveTabChanged(this, EventArgs.Empty);
            }
        }

        private void AdoptTab(RibbonTab tab)
        {
            tab.Owner = this;
            if (_activeTab == null) _activeTab = tab;
            Relayout();
        }

        /// <summary>Puts the hosts of the active tab's panels below the tab headers.</summary>
        internal void Relayout()
        {
            SuspendLayout();
            Controls.Clear();
            _laidOutHeight = Height;
            if (_activeTab != null && !_minimized && Height > StripHeight + 40)
            {
                int x = 4;
                foreach (RibbonPanel panel in _activeTab.Panels)
                {
                    Control host = panel.Arrange(Font, Height - StripHeight - 4);
                    host.Location = new Point(x, StripHeight + 1);
                    Controls.Add(host);
                    x += host.Width + 3;
                }
            }
            ResumeLayout();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Relayout(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(true); }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (Height != _laidOutHeight) Relayout();
        }

        private Rectangle OrbBounds { get { return new Rectangle(3, 1, OrbWidth - 6, StripHeight - 2); } }

        /// <summary>Header rectangles of the tabs, left to right after the orb.</summary>
        private List<Rectangle> TabBounds()
        {
            List<Rectangle> bounds = new List<Rectangle>();
            int x = OrbWidth + _tabSpacing;
            foreach (RibbonTab tab in _tabs)
            {
                int w = TextRenderer.MeasureText(tab.Text ?? "", Font).Width + 16;
                bounds.Add(new Rectangle(x, 4, w, StripHeight - 4));
                x += w + _tabSpacing;
            }
            return bounds;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Color text = Enabled ? Color.FromArgb(21, 66, 139) : SystemColors.GrayText;
            Rectangle content = new Rectangle(0, StripHeight, Width - 1, Height - StripHeight - 1);
            using (Brush b = new SolidBrush(Color.FromArgb(223, 236, 247))) g.FillRectangle(b, content);
            using (Pen border = new Pen(Color.FromArgb(141, 178, 227)))
            {
                g.DrawRectangle(border, content);
                List<Rectangle> bounds = TabBounds();
                for (int i = 0; i < bounds.Count; i++)
                {
                    Rectangle r = bounds[i];
                    if (_tabs[i] == _activeTab)
                    {
                        g.FillRectangle(Brushes.White, r.X, r.Y, r.Width, r.Height + 1);
                        g.DrawLines(border, new[] { new Point(r.Left, r.Bottom), new Point(r.Left, r.Top),
                                                    new Point(r.Right, r.Top), new Point(r.Right, r.Bottom) });
                        g.DrawLine(Pens.White, r.Left + 1, r.Bottom, r.Right - 1, r.Bottom);
                    }
                    TextRenderer.DrawText(g, _tabs[i].Text ?? "", Font, r, text,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
            Rectangle orb = OrbBounds;
            if (_orbImage != null)
            {
                g.DrawImage(_orbImage, orb);
            }
            else
            {
                using (Brush b = new SolidBrush(text)) g.FillEllipse(b, orb);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            if (OrbBounds.Contains(e.Location))
            {
                _orbDropDown.ShowMenu(this, new Point(0, StripHeight));
                return;
            }
            List<Rectangle> bounds = TabBounds();
            for (int i = 0; i < bounds.Count; i++)
            {
                if (bounds[i].Contains(e.Location)) ActiveTab = _tabs[i];
            }
        }

        /// <summary>Fills a drop-down menu from ribbon items; a menu item clicks its ribbon item.</summary>
        internal static void FillMenu(ToolStripDropDown menu, IEnumerable<RibbonItem> items)
        {
            menu.Items.Clear();
            foreach (RibbonItem item in items)
            {
                if (item is RibbonSeparator)
                {
                    menu.Items.Add(new ToolStripSeparator());
                    continue;
                }
                RibbonButton button = item as RibbonButton;
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text,
                    button != null && button.SmallImage != null ? button.SmallImage : item.Image);
                entry.Enabled = item.Enabled;
                if (button != null) entry.Click += delegate { button.PerformClick(); };
                menu.Items.Add(entry);
            }
        }
    }

    /// <summary>The orb's menu: its MenuItems are shown as menu entries when the orb is clicked.</summary>
    public class RibbonOrbDropDown : ContextMenuStrip
    {
        private readonly RibbonCollection<RibbonItem> _menuItems = new RibbonCollection<RibbonItem>(delegate { });

        public RibbonCollection<RibbonItem> MenuItems { get { return _menuItems; } }
        public int BorderRoundness { get; set; }

        internal void ShowMenu(Control owner, Point location)
        {
            Ribbon.FillMenu(this, _menuItems);
            Show(owner, location);
        }
    }

    public class RibbonTab
    {
        private readonly RibbonCollection<RibbonPanel> _panels;
        private string _text;

        public RibbonTab()
        {
            _panels = new RibbonCollection<RibbonPanel>(delegate (RibbonPanel p) { p.Tab = this; Changed(); });
        }

        internal Ribbon Owner { get; set; }
        public RibbonCollection<RibbonPanel> Panels { get { return _panels; } }
        public object Tag { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; if (Owner != null) Owner.Invalidate(); }
        }

        internal void Changed()
        {
            if (Owner != null && Owner.ActiveTab == this) Owner.Relayout();
        }
    }

    public class RibbonPanel
    {
        private const int RowHeight = 24;
        private const int BoxWidth = 90;
        private readonly RibbonCollection<RibbonItem> _items;
        private readonly PanelHost _host = new PanelHost();

        public RibbonPanel()
        {
            _items = new RibbonCollection<RibbonItem>(delegate (RibbonItem i) { i.Panel = this; Changed(); });
        }

        internal RibbonTab Tab { get; set; }
        public RibbonCollection<RibbonItem> Items { get { return _items; } }
        public bool ButtonMoreEnabled { get; set; }
        public bool ButtonMoreVisible { get; set; }
        public object Tag { get; set; }

        public string Text
        {
            get { return _host.Title; }
            set { _host.Title = value; _host.Invalidate(); }
        }

        internal void Changed()
        {
            if (Tab != null) Tab.Changed();
        }

        /// <summary>
        /// Lays the items out left to right: buttons take the full height, text boxes stack up to
        /// three to a column, and a separator draws a line between columns.
        /// </summary>
        internal Control Arrange(Font font, int height)
        {
            _host.SuspendLayout();
            _host.Controls.Clear();
            _host.Separators.Clear();
            int itemHeight = height - 18;
            int x = 3;
            List<RibbonTextBox> column = new List<RibbonTextBox>();
            foreach (RibbonItem item in _items)
            {
                if (item is RibbonTextBox)
                {
                    if (column.Count == 3) x = PlaceColumn(column, font, x);
                    column.Add((RibbonTextBox)item);
                    continue;
                }
                x = PlaceColumn(column, font, x);
                if (item is RibbonSeparator)
                {
                    _host.Separators.Add(x + 2);
                    x += 6;
                }
                else if (item is RibbonButton)
                {
                    Button b = ((RibbonButton)item).HostButton;
                    Size text = TextRenderer.MeasureText(item.Text ?? "", font);
                    int w = Math.Max(Math.Max(text.Width + 10, item.Image == null ? 0 : item.Image.Width + 10), 52);
                    b.SetBounds(x, 2, w, Math.Min(itemHeight, 64));
                    _host.Controls.Add(b);
                    x += w + 2;
                }
            }
            x = PlaceColumn(column, font, x);
            int titleWidth = TextRenderer.MeasureText(_host.Title ?? "", font).Width + 10;
            _host.Size = new Size(Math.Max(x + 2, titleWidth), height);
            _host.ResumeLayout();
            return _host;
        }

        private int PlaceColumn(List<RibbonTextBox> column, Font font, int x)
        {
            if (column.Count == 0) return x;
            int labelWidth = 0;
            foreach (RibbonTextBox t in column)
                labelWidth = Math.Max(labelWidth, TextRenderer.MeasureText(t.Text ?? "", font).Width);
            for (int i = 0; i < column.Count; i++)
            {
                int y = 4 + i * RowHeight;
                column[i].HostLabel.SetBounds(x, y + 3, labelWidth + 2, RowHeight - 6);
                column[i].HostBox.SetBounds(x + labelWidth + 6, y, BoxWidth, RowHeight - 4);
                _host.Controls.Add(column[i].HostLabel);
                _host.Controls.Add(column[i].HostBox);
            }
            column.Clear();
            return x + labelWidth + BoxWidth + 12;
        }

        /// <summary>The control that shows one panel: its items, separators and title.</summary>
        private class PanelHost : Panel
        {
            internal readonly List<int> Separators = new List<int>();
            internal string Title;

            internal PanelHost()
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
                BackColor = Color.FromArgb(223, 236, 247);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Graphics g = e.Graphics;
                using (Pen line = new Pen(Color.FromArgb(141, 178, 227)))
                {
                    foreach (int x in Separators) g.DrawLine(line, x, 4, x, Height - 20);
                    g.DrawLine(line, Width - 1, 2, Width - 1, Height - 3);
                }
                TextRenderer.DrawText(g, Title ?? "", Font, new Rectangle(0, Height - 17, Width, 16),
                    Enabled ? Color.FromArgb(21, 66, 139) : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    public abstract class RibbonItem
    {
        private string _text;
        private Image _image;
        private bool _enabled = true;

        internal RibbonPanel Panel { get; set; }
        public string AltKey { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; }
        public Image ToolTipImage { get; set; }
        public string ToolTipTitle { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; Refresh(true); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Refresh(true); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Refresh(false); }
        }

        /// <summary>Copies the item's state to its hosted controls; a new size lays the panel out again.</summary>
        internal virtual void Refresh(bool resized)
        {
            if (resized && Panel != null) Panel.Changed();
        }
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonButton : RibbonItem
    {
        private readonly RibbonCollection<RibbonItem> _dropDownItems = new RibbonCollection<RibbonItem>(delegate { });
        private Button _hostButton;

        public event EventHandler Click;

        public RibbonCollection<RibbonItem> DropDownItems { get { return _dropDownItems; } }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public Size DropDownArrowSize { get; set; }
        public RibbonButtonStyle Style { get; set; }
        public Image SmallImage { get; set; }

        /// <summary>Raises Click; a drop-down style button shows its DropDownItems instead.</summary>
        public void PerformClick()
        {
            if (!Enabled) return;
            if (Style != RibbonButtonStyle.Normal && _dropDownItems.Count > 0 && _hostButton != null)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                Ribbon.FillMenu(menu, _dropDownItems);
                menu.Show(_hostButton, new Point(0, _hostButton.Height));
                return;
            }
            if (Click != null) Click(this, EventArgs.Empty);
        }

        internal Button HostButton
        {
            get
            {
                if (_hostButton == null)
                {
                    _hostButton = new Button();
                    _hostButton.FlatStyle = FlatStyle.Flat;
                    _hostButton.FlatAppearance.BorderSize = 0;
                    _hostButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 231, 160);
                    _hostButton.TextImageRelation = TextImageRelation.ImageAboveText;
                    _hostButton.ImageAlign = ContentAlignment.TopCenter;
                    _hostButton.TextAlign = ContentAlignment.BottomCenter;
                    _hostButton.Click += delegate { PerformClick(); };
                    Refresh(false);
                }
                return _hostButton;
            }
        }

        internal override void Refresh(bool resized)
        {
            if (_hostButton != null)
            {
                _hostButton.Text = Text;
                _hostButton.Image = Image;
                _hostButton.Enabled = Enabled;
            }
            base.Refresh(resized);
        }
    }

    public class RibbonOrbMenuItem : RibbonButton
    {
    }

    /// <summary>The ribbon's quick access toolbar; the program puts nothing on it.</summary>
    public class RibbonQuickAccessToolbar : RibbonItem
    {
    }

    public class RibbonTextBox : RibbonItem
    {
        private string _textBoxText;
        private Label _hostLabel;
        private TextBox _hostBox;

        public event EventHandler TextBoxTextChanged;

        /// <summary>The edited text; a change, typed or set, raises TextBoxTextChanged.</summary>
        public string TextBoxText
        {
            get { return _textBoxText; }
            set
            {
                if (value == _textBoxText) return;
                _textBoxText = value;
                if (_hostBox != null && _hostBox.Text != (value ?? "")) _hostBox.Text = value ?? "";
                if (TextBoxTextChanged != null) TextBoxTextChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Ends the editing: the typed text is kept and the box gives up the focus.</summary>
        public void EndEdit()
        {
            if (_hostBox == null) return;
            TextBoxText = _hostBox.Text;
            if (_hostBox.Focused && _hostBox.Parent != null && _hostBox.Parent.Parent != null)
                _hostBox.Parent.Parent.Focus();
        }

        internal Label HostLabel
        {
            get
            {
                if (_hostLabel == null)
                {
                    _hostLabel = new Label();
                    _hostLabel.TextAlign = ContentAlignment.MiddleLeft;
                    Refresh(false);
                }
                return _hostLabel;
            }
        }

        internal TextBox HostBox
        {
            get
            {
                if (_hostBox == null)
                {
                    _hostBox = new TextBox();
                    _hostBox.Font = Control.DefaultFont;
                    _hostBox.Text = _textBoxText ?? "";
                    _hostBox.TextChanged += delegate { TextBoxText = _hostBox.Text; };
                    Refresh(false);
                }
                return _hostBox;
            }
        }

        internal override void Refresh(bool resized)
        {
            if (_hostLabel != null) _hostLabel.Text = Text;
            if (_hostBox != null) _hostBox.Enabled = Enabled;
            base.Refresh(resized);
        }
    }
}
