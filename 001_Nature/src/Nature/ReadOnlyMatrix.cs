namespace Nature
{
    /// <summary>
    /// Read-only view of a jagged matrix; the wrapped rows are read in place.
    /// </summary>
    public class ReadOnlyMatrix<T>
    {
        public ReadOnlyMatrix(T[][] data)
        {
            Data = data;
        }

        public T[][] Data { get; private set; }

        public ReadOnlyArray<T> this[int row] { get { return Data[row]; } }

        public static implicit operator ReadOnlyMatrix<T>(T[][] data)
        {
            return data == null ? null : new ReadOnlyMatrix<T>(data);
        }
    }
}
