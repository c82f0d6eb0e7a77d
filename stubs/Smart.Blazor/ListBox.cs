// A stand-in for the Smart.Blazor package, which no registry here serves.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace Smart.Blazor
{
    /// <summary>
    /// A list box that shows its data source as clickable items and reports each item whose
    /// selection the user changes through <see cref="Changed"/>.
    /// </summary>
    public class ListBox : ComponentBase
    {
        /// <summary>
        /// Indexes of the selected items, in the order they were selected.
        /// </summary>
        private readonly List<int> _selectedIndexes = new List<int>();

        /// <summary>
        /// Called with this list box after its first render.
        /// </summary>
        [Parameter]
        public Action<ListBox> OnReady { get; set; }

        /// <summary>
        /// How many items the user may select.
        /// </summary>
        [Parameter]
        public ListSelectionMode SelectionMode { get; set; } = ListSelectionMode.ZeroOrMany;

        /// <summary>
        /// The items to display.
        /// </summary>
        [Parameter]
        public IReadOnlyList<string> DataSource { get; set; }

        /// <summary>
        /// The text to display when the data source has no items.
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// Raised for each item whose selection the user changes by clicking.
        /// </summary>
        public event EventHandler<ListBoxChangedEventArgs> Changed;

        /// <summary>
        /// Gets or sets the indexes of the selected items; setting them raises no <see cref="Changed"/>.
        /// </summary>
        public int[] SelectedIndexes
        {
            get => _selectedIndexes.ToArray();
            set
            {
                _selectedIndexes.Clear();
                _selectedIndexes.AddRange(value.Distinct());
                StateHasChanged();
            }
        }

        /// <summary>
        /// Deselects all items without raising <see cref="Changed"/>.
        /// </summary>
        public void ClearSelection() => SelectedIndexes = Array.Empty<int>();

        /// <inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                OnReady?.Invoke(this);
            }
        }

        private void OnItemClick(int index)
        {
            var one = SelectionMode == ListSelectionMode.One;
            if (SelectionMode == ListSelectionMode.None || (one && _selectedIndexes.Contains(index)))
            {
                return;
            }

            if (one)
            {
                foreach (var selected in _selectedIndexes.ToArray())
                {
                    SetSelected(selected, false);
                }
            }

            SetSelected(index, !_selectedIndexes.Contains(index));
        }

        private void SetSelected(int index, bool selected)
        {
            _selectedIndexes.Remove(index);
            if (selected)
            {
                _selectedIndexes.Add(index);
            }

            Changed?.Invoke(this, new ListBoxChangedEventArgs(index, selected));
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "smart-list-box");
            if (DataSource == null || DataSource.Count == 0)
            {
                builder.OpenElement(2, "span");
                builder.AddAttribute(3, "class", "smart-list-box-placeholder");
                builder.AddContent(4, Placeholder);
                builder.CloseElement();
            }
            else
            {
                for (var i = 0; i < DataSource.Count; i++)
                {
                    var index = i;
                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class",
                        _selectedIndexes.Contains(index) ? "smart-list-item selected" : "smart-list-item");
                    builder.AddAttribute(7, "onclick", EventCallback.Factory.Create(this, () => OnItemClick(index)));
                    builder.AddContent(8, DataSource[index]);
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
    }
}
