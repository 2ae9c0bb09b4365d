using System.Collections.Generic;

namespace NCMB.Internal
{
    /// <summary>
    /// A pending change to one field. Operations can be merged with the earlier ones, encoded for
    /// sending, and applied to a local value.
    /// </summary>
    internal interface INCMBFieldOperation
    {

        /// <summary>
        /// Converts this operation into a Dictionary
        /// </summary>
        /// <returns>Converted Dictionary</returns>
        object Encode();

        /// <summary>
        /// When merging operations, merge a operation into formerly operation
        /// </summary>
        /// <returns>Merged operation</returns>
        /// <param name="previous">Formerly processed operation.</param>
        INCMBFieldOperation MergeWithPrevious(INCMBFieldOperation previous);

        /// <summary>
        /// Apply this operation based on formerly NCMBObject.
        /// </summary>
        /// <returns>applied new value</returns>
        /// <param name="oldValue">Old value.</param>
        /// <param name="obj">NCMBObject.</param>
        /// <param name="key">Key.</param>
        object Apply(object oldValue, NCMBObject obj, string key);

    }
}
