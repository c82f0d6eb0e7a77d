// A stand-in for the Smart.Blazor package, which no registry here serves.
namespace Smart.Blazor
{
    /// <summary>
    /// How many items of a <see cref="ListBox"/> the user may select.
    /// </summary>
    public enum ListSelectionMode
    {
        /// <summary>
        /// No item can be selected.
        /// </summary>
        None,

        /// <summary>
        /// Any number of items can be selected, none included.
        /// </summary>
        ZeroOrMany,

        /// <summary>
        /// Only one item can be selected at a time.
        /// </summary>
        One
    }
}
