namespace SmartAudio.Talledex.Controls
{
    using System.Collections.Generic;
    using SmartAudio.Core.Client;

    /// <summary>
    /// A row of image check boxes of which at most one is on, like radio buttons; -1 is none.
    /// Selecting an item, by index or by checking its box, raises OnSelectionChanged.
    /// </summary>
    public class CheckboxList
    {
        private int _selectedIndex = -1;

        public CheckboxList(int count)
        {
            ToggleListItems = new List<CheckboxListItem>();
            for (int i = 0; i < count; i++)
            {
                ToggleListItems.Add(new CheckboxListItem(this, i));
            }
        }

        public event SelectedChangedHandler OnSelectionChanged;

        public List<CheckboxListItem> ToggleListItems { get; private set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                foreach (CheckboxListItem item in ToggleListItems)
                {
                    item._isFeatureON = (item.Index == value);
                    item.FirePropertyChanged("IsFeatureON");
                }
                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged((value >= 0 && value < ToggleListItems.Count) ? ToggleListItems[value] : null);
                }
            }
        }
    }

    /// <summary>
    /// One check box of a CheckboxList: checking it selects it, unchecking the selected one
    /// leaves none selected.
    /// </summary>
    public class CheckboxListItem : ToggleObject
    {
        private CheckboxList _list;

        public CheckboxListItem(CheckboxList list, int index)
            : base("CheckboxListItem", null)
        {
            _list = list;
            Index = index;
        }

        public int Index { get; private set; }

        public override bool IsFeatureON
        {
            get { return _isFeatureON; }
            set
            {
                if (value)
                {
                    _list.SelectedIndex = Index;
                }
                else if (_list.SelectedIndex == Index)
                {
                    _list.SelectedIndex = -1;
                }
            }
        }
    }
}
