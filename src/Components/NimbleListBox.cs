using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Smart.Blazor;
namespace Nimble.Blazor.Components
{
    /// <summary>
    /// A list box component for displaying a set of items that the user can select and search.
    /// </summary>
    public class NimbleListBox : ComponentBase
    {
        /// <summary>
        /// The format string for the list count label.
        /// </summary>
        public const string DefaultLabelFormat = "{0}";

        /// <summary>
        /// The HTML element ID for the list count label.
        /// </summary>
        public const string ListCountId = "list-count";

        /// <summary>
        /// The HTML element ID for the selected items count label.
        /// </summary>
        public const string SelectedItemsCountId = "selected-items-count";

        /// <summary>
        /// The CSS class for the container of the header content.
        /// </summary>
        public const string HeaderContentClass = "list-box-header-content";

        /// <summary>
        /// The CSS class for the container of the footer content.
        /// </summary>
        public const string FooterContentClass = "list-box-footer-content";

        /// <summary>
        /// Set by the reference capture during rendering, so SelectItems called before the first
        /// render finds it null.
        /// </summary>
        private Smart.Blazor.ListBox _listBox;
        /// <summary>
        /// Backing list handed out through SelectedIndexes; event args get a copy of it.
        /// </summary>
        private readonly List<int> _selectedIndexes = new List<int>();

        /// <summary>
        /// The items to display in the list box.
        /// </summary>
        [Parameter]
        public IReadOnlyList<string> Items { get; set; } = Array.Empty<string>();
        
        /// <summary>
        /// Arbitrary child content placed at the top of list box.
        /// </summary>
        [Parameter]
        public RenderFragment HeaderContent { get; set; }

        /// <summary>
        /// Arbitrary child content placed at the bottom of list box.
        /// </summary>
        [Parameter]
        public RenderFragment FooterContent { get; set; }

        /// <summary>
        /// The format string to use for the count of search results. e.g. "{0} Results"
        /// This string is passed to string.Format, so should contain "{0}" where you want 
        /// the count number to be placed.
        /// </summary>
        [Parameter]
        public string ListCountLabelFormat { get; set; } = DefaultLabelFormat;

        /// <summary>
        /// The format string to use for the currently selected items display. e.g. "{0} Selected".
        /// This string is passed to string.Format, so should contain "{0}" where you want 
        /// the number of selected items to be placed.
        /// </summary>
        [Parameter]
        public string CurrentlySelectedLabelFormat { get; set; } = DefaultLabelFormat;

        /// <summary>
        /// The list selection mode.
        /// </summary>
        [Parameter]
        public ListSelectionMode SelectionMode { get; set; } = ListSelectionMode.ZeroOrMany;

        /// <summary>
        /// The value to display when no item matches the search criteria.
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; } = string.Empty; 

        /// <summary>
        /// Raised only when the selected values differ from the last reported values, not on every
        /// change from the inner list box.
        /// </summary>
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        /// <summary>
        /// Gets the number of selected items.
        /// </summary>
        public int SelectedCount { get; private set; }
        
        /// <summary>
        /// Gets the indexes of the selected items.
        /// </summary>
        public IReadOnlyList<int> SelectedIndexes => _selectedIndexes;
  
        /// <summary>
        /// Gets the values of the selected items.
        /// </summary>
        public IReadOnlyList<string> SelectedValues { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// Selects all items in the list.
        /// </summary>
        public void SelectAll() => SelectItems(Enumerable.Range(0, Items.Count).ToArray());

        /// <summary>
        /// Clear the current selection.
        /// </summary>
        public void SelectNone() => SelectItems();

        /// <summary>
        /// Sets the selection to the given indexes.
        /// </summary>
        /// <param name="indexes">The indexes.</param>
        public void SelectItems(params int[] indexes)
        {
            // In None mode selection requests are ignored silently and raise no event.
            if (SelectionMode == ListSelectionMode.None)
            {
                return;
            }

            if (SelectionMode == ListSelectionMode.ZeroOrMany)
            {
                // Rebuilds the selection from scratch; an index given twice is kept once.
                _selectedIndexes.Clear();
                _selectedIndexes.AddRange(indexes.Distinct());
                // Clearing first makes the inner list box drop earlier selections before the new
                // set is applied.
                _listBox.ClearSelection();
                _listBox.SelectedIndexes = indexes;
                OnSelectionChanged();
                return;
            }

            // Any other mode, such as one-only selection, is rejected here even though it can
            // still be passed to the inner list box.
            throw new NotImplementedException(
                $"ListSelectionMode {SelectionMode} " + 
                $"is not supported in {nameof(NimbleListBox)}.");
        }

        #region Private properties

        /// <summary>
        /// string.Format throws on a null format or one with an index above {0}; with "{0} Results"
        /// and five items this gives "5 Results".
        /// </summary>
        private string ListCountText => string.Format(ListCountLabelFormat, Items.Count);

        /// <summary>
        /// An empty or null format hides the selected count instead of throwing; with "{0}
        /// Selected" and two selections this gives "2 Selected".
        /// </summary>
        private string CurrentlySelectedText =>
            string.IsNullOrEmpty(CurrentlySelectedLabelFormat)
                ? string.Empty
                : string.Format(CurrentlySelectedLabelFormat, SelectedCount);

        #endregion

        #region Private event handling methods

        private void OnListBoxReady(Smart.Blazor.ListBox listBox)
        {
            // The handler is attached each time the inner list box reports ready, so a repeated
            // ready adds a second subscription.
            listBox.Changed += ListBox_Changed;
        }

        private void ListBox_Changed(object sender, ListBoxChangedEventArgs e)
        {
            if (e.Selected)
            {
                // Guards against a repeated select notice adding the same index twice.
                if (!_selectedIndexes.Contains(e.Index))
                {
                    _selectedIndexes.Add(e.Index);
                }
            }
            else
            {
                // Removes only the first occurrence; an index absent from the list is ignored.
                _selectedIndexes.Remove(e.Index);
            }

            OnSelectionChanged();
        }

        #endregion

        #region Private methods

        private void OnSelectionChanged()
        {
            // Drops indexes left past the end of a shorter Items, then maps indexes to values in
            // selection order, not list order.
            _selectedIndexes.RemoveAll(i => i >= Items.Count);
            var values = _selectedIndexes
                .Select(i => Items[i])
                .ToArray();

            // Compared by values, so reordering or swapping between equal strings does not count
            // as a change.
            if (!values.SequenceEqual(SelectedValues))
            {
                SelectedValues = values;
                // Count follows the index list, updated only together with the values so both stay
                // in step.
                SelectedCount = _selectedIndexes.Count;
                var args = new SelectedItemsChangedEventArgs(_selectedIndexes.ToArray(), SelectedValues);
                SelectedItemsChanged?.Invoke(this, args);
                // The component re-renders only on a real change so the count labels stay current.
                StateHasChanged();
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers must stay fixed per position for the render diff, so new content needs
        /// fresh numbers rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "nimble-list-box");
            builder.AddMarkupContent(2, "\r\n    ");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "list-box-header");
            builder.AddMarkupContent(5, "\r\n        ");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "id", ListCountId);
            builder.AddAttribute(8, "class", "list-box-title");
            builder.AddContent(9, ListCountText);
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n        ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", HeaderContentClass);
            builder.AddContent(13, HeaderContent);
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n    \r\n    ");

            // Items is passed as the data source, so index positions in selection events refer to
            // Items.
            builder.OpenComponent<Smart.Blazor.ListBox>(16);
            builder.AddAttribute(17, "OnReady", new Action<Smart.Blazor.ListBox>(OnListBoxReady));
            builder.AddAttribute(18, "SelectionMode", SelectionMode);
            builder.AddAttribute(19, "DataSource", Items);
            builder.AddAttribute(20, "Placeholder", Placeholder);
            // Captures the inner instance so SelectItems can drive its selection directly.
            builder.AddComponentReferenceCapture(21, value => _listBox = (Smart.Blazor.ListBox)value);
            builder.CloseComponent();
            builder.AddMarkupContent(22, "\r\n    ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "list-box-footer");
            builder.AddMarkupContent(25, "\r\n        ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", FooterContentClass);
            builder.AddContent(28, FooterContent);
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n        ");
            builder.OpenElement(30, "span");
            builder.AddAttribute(31, "id", SelectedItemsCountId);
            builder.AddContent(32, CurrentlySelectedText);
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n");

            builder.CloseElement();
        }

        #endregion
    }
}
