namespace IxriVia.Mathematics.LinearAlgebra
{
    /// <summary>
    /// Double precision floating-point matrix
    /// </summary>
    public class MatrixDouble
    {
        protected double[,] _elements;

        // Matrix size
        private int _nRows;
        private int _nCols;
        ///<summary>
        /// Array of matrix elements
        ///</summary>
        public double[,] Elements { get { return _elements; } }
        /// <summary>
        /// Gets number of rows
        /// </summary>
        public int NRows { get { return _nRows; } }
        /// <summary>
        /// Gets number of columns
        /// </summary>
        public int NCols { get { return _nCols; } }

        /// <summary>
        /// Creates or sets a single element.
        /// </summary>
        public double this[int r, int c]
        {
            get { return _elements[r, c]; }
            set { _elements[r, c] = value; }
        }

        /// <summary>
        /// Gets size of allocated array (number of matrix elements).
        /// </summary>
        public int Size { get { return _nCols * _nRows; } }

        /// <summary>
        /// Creates an empty matrix.
        /// </summary>
        public MatrixDouble()
        {
        }

        /// <summary>
        /// Creates a new matrix of specified size.
        /// </summary>
        /// <param name="nRows">Matrix rows</param>
        /// <param name="nCols">Matrix columns</param>
        public MatrixDouble(int nRows, int nCols)
            : this()
        {
            New(nRows, nCols);
        }

        /// <summary>
        /// Changes size of internal array if necessary
        /// </summary>
        /// <param name="nRows">Matrix rows</param>
        /// <param name="nCols">Matrix columns</param>
        public void New(int nRows, int nCols)
        {
            if (nRows != this.NRows || nCols != this.NCols)
            {
                _elements = new double[nRows, nCols];
                _nRows = nRows;
                _nCols = nCols;
            }
        }

        /// <summary>
        /// Resizes matrix and copies elements from the source.
        /// </summary>
        /// <param name="source">Source matrix</param>
        public virtual void Assign(MatrixDouble source)
        {
            New(source.NRows, source.NCols);
            // Array.Copy runs over the flattened row-major layout; New has already given both the
            // same shape. An empty source, which may have no array, copies nothing.
            if (Size > 0)
                System.Array.Copy(source._elements, _elements, Size);
        }

        /// <summary>
        /// Resizes matrix and copies the single precision elements from the source.
        /// </summary>
        /// <param name="source">Source matrix</param>
        public void Assign(MatrixFloat source)
        {
            New(source.NRows, source.NCols);
            for (int r = 0; r < NRows; r++)
                for (int c = 0; c < NCols; c++)
                    _elements[r, c] = source[r, c];
        }

        /// <summary>
        /// Takes the data of the source matrix, that will be empty after this operation 
        /// </summary>
        /// <param name="source">Source matrix</param>
        public virtual void TakeOver(MatrixDouble source)
        {
            // Ownership of the array moves; the source becomes 0x0 with null elements.
            _elements = source._elements;
            _nRows = source.NRows;
            _nCols = source.NCols;
            source._elements = null;
            source._nRows = 0;
            source._nCols = 0;
        }

        /// <summary>
        /// Returns the sum (p+q) of the two matrices p and q.
        /// </summary>
        /// <param name="mat1">Left matrix</param>
        /// <param name="mat2">Right matrix</param>
        /// <returns></returns>
        public static MatrixDouble operator +(MatrixDouble mat1, MatrixDouble mat2)
        {
            // Size comes from mat1; mat2 must be at least as large.
            MatrixDouble result = new MatrixDouble(mat1._nRows, mat1._nCols);
            for (int r = 0; r < mat1.NRows; r++)
                for (int c = 0; c < mat1.NCols; c++)
                    result[r, c] = mat1[r, c] + mat2[r, c];

            return result;
        }


    }
}
