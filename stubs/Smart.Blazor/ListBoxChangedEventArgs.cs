// A stand-in for the Smart.Blazor package, which no registry here serves.
using System;
namespace Smart.Blazor
{
    /// <summary>
    /// Provides data for the <see cref="ListBox.Changed"/> event.
    /// </summary>
    public class ListBoxChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The index of the item whose selection changed.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Whether the item is now selected.
        /// </summary>
        public bool Selected { get; }

        /// <inheritdoc />
        public ListBoxChangedEventArgs(int index, bool selected)
        {
            Index = index;
            Selected = selected;
        }
    }
}
