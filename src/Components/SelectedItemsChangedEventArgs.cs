using System;
using System.Collections.Generic;
namespace Nimble.Blazor.Components
{
    /// <summary>
    /// Provides data for the <see cref="NimbleListBox.SelectedItemsChanged"/> event.
    /// </summary>
    public class SelectedItemsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The values of the selected items.
        /// </summary>
        public IReadOnlyList<string> SelectedValues { get; }

        /// <summary>
        /// The indexes of the selected items.
        /// </summary>
        public IReadOnlyList<int> SelectedIndexes { get; }

        /// <inheritdoc />
        public SelectedItemsChangedEventArgs(
            IReadOnlyList<int> selectedIndexes, 
            IReadOnlyList<string> selectedValues)
        {
            // Stores the given lists without copying, so a caller's later change to them shows
            // through these properties.
            SelectedIndexes = selectedIndexes;
            SelectedValues = selectedValues;
        }
    }
}
