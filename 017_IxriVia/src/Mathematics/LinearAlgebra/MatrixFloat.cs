using System;

namespace IxriVia.Mathematics.LinearAlgebra
{
    /// <summary>
    /// Single precision floating-point matrix
    /// </summary>
    public class MatrixFloat
    {
        protected float[,] _elements;

        // Matrix size
        private int _nRows;
        private int _nCols;
        ///<summary>
        /// Array of matrix elements
        ///</summary>
        public float[,] Elements { get { return _elements; } }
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
        public float this[int r, int c]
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
        public MatrixFloat()
        {
        }

        /// <summary>
        /// Creates a new matrix of specified size.
        /// </summary>
        /// <param name="nRows">Matrix rows</param>
        /// <param name="nCols">Matrix columns</param>
        public MatrixFloat(int nRows, int nCols)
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
                _elements = new float[nRows, nCols];
                _nRows = nRows;
                _nCols = nCols;
            }
        }

        /// <summary>
        /// Resizes matrix and copies elements from the source.
        /// </summary>
        /// <param name="source">Source matrix</param>
        public virtual void Assign(MatrixFloat source)
        {
            New(source.NRows, source.NCols);
            // Array.Copy flattens both 2D arrays row-major, so Size elements copy the whole matrix
            // once New has matched the shape. An empty source, which may have no array, copies
            // nothing.
            if (Size > 0)
                Array.Copy(source._elements, _elements, Size);
        }

        /// <summary>
        /// "Assigns" matrix with data specified in a string, containing comma-separated values, rows separated by line-breaks;
        /// </summary>
        /// <param name="source">Sourse string</param>
        public virtual void Assign(string source)
        {
            // Treat every newline as a row break, so both LF and CRLF text reduce to a single
            // separator character after the next loop.
            source = source.Replace('\n', '\r');
            // remove continual separators
            for (int pos = source.Length - 1; pos > 0; pos--)
                if ((source[pos] == '\r' || source[pos] == ' '))
                    if (source[pos - 1] == source[pos])
                        source = source.Remove(pos, 1);

            // determine line lengths
            int nCols = 0;
            bool found = false;
            int i;
            // The column count comes from the first line only; a later row with more values writes
            // past the allocated width and throws.
            for (i = 0; i < source.Length && source[i] != '\r'; i++)
            {
                if (found)
                {
                    if ((source[i] == ' '))
                        found = false;
                }
                else
                    if ((source[i] != ' '))
                    {
                        found = true;
                        nCols++;	// it is first character of next column
                    }
            }


            // Counting starts at 1 and each row break adds a row, so a trailing break can add an
            // empty row that keeps its zeros.
            int nRows = 1;
            for (i = 0; i < source.Length - 1; i++)
                if (source[i] == '\r' && source[i + 1] != '\r')
                    nRows++;

            // try to allocate memory
            New(nRows, nCols);

            int row = 0, col = 0;
            found = false;
            string str = "";

            // parse again and insert into the matrix
            source = source + '\r';
            for (i = 0; i < source.Length; i++)
            {
                if (found) // inside value
                {
                    if ((source[i] == ' ' || source[i] == '\r'))
                    {
                        // end of value
                        found = false;
                        // Read with the invariant culture, as SaveToFile writes, so a decimal point
                        // is read the same on every machine.
                        _elements[row, col] = float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
                        col++;
                        if (source[i] == '\r')
                        {
                            row++;
                            col = 0;
                        }
                    }
                    else
                        str = str + source[i];
                }
                else  // outside value
                    if (source[i] == '\r')
                    {
                        // A row break with no preceding value moves to the next row.
                        row++;
                        col = 0;
                    }
                    else if ((source[i] != ' '))
                    {
                        // start of value
                        found = true;
                        str = source[i] + "";
                    }
            }
        }

        /// <summary>
        /// Takes the data of the source matrix, that will be empty after this operation 
        /// </summary>
        /// <param name="source">Source matrix</param>
        public virtual void TakeOver(MatrixFloat source)
        {
            // The array is moved, not copied; the source ends up as a 0x0 matrix with no elements.
            _elements = source._elements;
            _nRows = source.NRows;
            _nCols = source.NCols;
            source._elements = null;
            source._nRows = 0;
            source._nCols = 0;
        }

        /// <summary>
        /// Adds the elements of source to the elements of this matrix (same size).
        /// </summary>
        /// <param name="source">Matrix to add</param>
        public void Add(MatrixFloat source)
        {
            for (int r = 0; r < NRows; r++)
                for (int c = 0; c < NCols; c++)
                    _elements[r, c] += source._elements[r, c];
        }

        /// <summary>
        /// Saves the matrix as text in the form Assign(string) reads: values separated by spaces,
        /// one row per line.
        /// </summary>
        /// <param name="fileName">Target file</param>
        public void SaveToFile(string fileName)
        {
            var text = new System.Text.StringBuilder();
            for (int r = 0; r < NRows; r++)
            {
                for (int c = 0; c < NCols; c++)
                    text.Append(c == 0 ? "" : " ").Append(_elements[r, c].ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                text.AppendLine();
            }
            System.IO.File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Returns the sum (p+q) of the two matrices p and q.
        /// </summary>
        /// <param name="mat1">Left matrix</param>
        /// <param name="mat2">Right matrix</param>
        /// <returns></returns>
        public static MatrixFloat operator +(MatrixFloat mat1, MatrixFloat mat2)
        {
            // The result takes the size of mat1; mat2 must be at least that large in both
            // dimensions or indexing throws.
            MatrixFloat result = new MatrixFloat(mat1._nRows, mat1._nCols);
            for (int r = 0; r < mat1.NRows; r++)
                for (int c = 0; c < mat1.NCols; c++)
                    result[r, c] = mat1[r, c] + mat2[r, c];

            return result;

        }

    }
}
