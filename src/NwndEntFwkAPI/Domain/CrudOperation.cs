namespace NwndEntFwkAPI.Domain
{
    /// <summary>
    /// Crud Operation of an Add / Update form
    /// </summary>
    public enum CrudOperation
    {
        /// <summary>
        /// Insert a new record
        /// </summary>
        Add,

        /// <summary>
        /// Update an existing record
        /// </summary>
        Update
    }
}
