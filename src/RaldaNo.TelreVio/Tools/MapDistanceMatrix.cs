/*
 * Orders a set of locations into a route using a square matrix of direct distances, where NaN
 * marks a forbidden or already used link. Each step reduces every enabled row and column by its
 * minimum. It then picks the zero cell that would cost most to skip, records it as a link, and
 * disables that row and column. Flags plus a saved copy of the distances let Init restart from the
 * originals. CorrectRoute adds forbidden cells for the next run, and static helpers turn the
 * unordered links back into an ordered array and estimate travel time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaldaNo.TelreVio.Tools
{
    /// <summary>
    /// Class helper for the route optimization task.
    /// </summary>
    public class MapDistanceMatrix
    {
        //--------------------------------------------------------------------------------------------------------------
        readonly List<Element> m_Elements;
        /// <summary>
        /// Untouched copy of the direct distances. RestoreDistMatrix copies it back, so reductions
        /// from an earlier run are undone.
        /// </summary>
        double[,] m_MatrixOfDistances;
        /// <summary>
        /// Working matrix that reductions subtract from. Every minimum and subtraction skips NaN
        /// cells.
        /// </summary>
        double[,] m_Matrix;
        /// <summary>
        /// Element i is built from entry i, so an index into this array is also a matrix index.
        /// </summary>
        readonly IMapLocation[] m_LocationsArray;
        /// <summary>
        /// When true, only one direction is measured per pair and then mirrored.
        /// </summary>
        readonly bool m_Symmetric;
        /// <summary>
        /// Links chosen by the current run. Init replaces the list, so a list returned earlier is
        /// not changed by a later run.
        /// </summary>
        List<IMapLink> m_Sorted;

        //--------------------------------------------------------------------------------------------------------------

        public IEnumerable<int> Rows
        {
            // Flags are checked at each step of the enumeration, so a loop over Rows sees flags
            // changed inside its body.
            get
            {
                for (var row = 0; row < Dimension; row++)
                    if (m_Elements[row].RowEnabled)
                        yield return row;
            }
        }

        public IEnumerable<int> Cols
        {
            get
            {
                for (var col = 0; col < Dimension; col++)
                    if (m_Elements[col].ColEnabled)
                        yield return col;
            }
        }

        /// <summary>
        /// Counts by enumerating, so each call costs a pass over all elements.
        /// </summary>
        public int RowsEnabled => Rows.Count();

        public int ColsEnabled => Cols.Count();

        /// <summary>
        /// Raw access to the working matrix. x is the source row and y the destination column,
        /// matching how FillDistMatrix measures row to col.
        /// </summary>
        public double this[int x, int y]
        {
            get => m_Matrix[x, y];
            set => m_Matrix[x, y] = value;
        }

        /// <summary>
        /// Cells forbidden by CorrectRoute. They accumulate across calls and are set to NaN on
        /// every Init.
        /// </summary>
        public List<Position> Corrections { get; private set; }

        /// <summary>
        /// Can be less than the array length when count is given. It grows by one when
        /// GetOptimizedRoute appends an unknown end point.
        /// </summary>
        public int Dimension { get; private set; }

        //--------------------------------------------------------------------------------------------------------------

        public MapDistanceMatrix(IMapLocation[] locationsArray, int count, bool symmetric = false)
        {
            Corrections = new List<Position>();
            // A negative count uses the whole array. Otherwise count must not exceed
            // locationsArray.Length, since the loop below reads that many entries.
            Dimension = count < 0 ? locationsArray.Length : count;
            m_Symmetric = symmetric;
            m_LocationsArray = locationsArray;
            // Elements collection.
            m_Elements = new List<Element>();
            for (var i = 0; i < Dimension; i++)
                m_Elements.Add(new Element(m_LocationsArray[i]));
            // Init matrix.
            Init();
        }

        //--------------------------------------------------------------------------------------------------------------
        void FillDistMatrix()
        {
            // Both arrays are reallocated here, which is how a grown Dimension gets matrices of
            // the new size.
            m_Matrix = new double[Dimension, Dimension];
            m_MatrixOfDistances = new double[Dimension, Dimension];

            // Walks only the upper triangle and fills each mirror cell in the same pass, so each
            // pair is visited once.
            for (var row = 0; row < Dimension; row++)
                for (var col = row; col < Dimension; col++)
                {
                    // The diagonal stays NaN, so a location is never linked to itself and minima
                    // skip it.
                    if (row == col)
                        this[row, col] = double.NaN;
                    else
                    {
                        this[row, col] = MapTools.GetDirectDistance(
                            m_Elements[row].Location,
                            m_Elements[col].Location,
                            MapDistanceUnitsEnum.Metres
                            );

                        // In asymmetric mode the col to row distance gets its own call instead of
                        // a copy.
                        if (m_Symmetric)
                            this[col, row] = this[row, col];
                        else
                            this[col, row] = MapTools.GetDirectDistance(
                                m_Elements[col].Location,
                                m_Elements[row].Location,
                                MapDistanceUnitsEnum.Metres
                                );

                        m_MatrixOfDistances[col, row] = this[col, row];
                    }

                    // Also copies the diagonal NaN, so a restore keeps self links forbidden.
                    m_MatrixOfDistances[row, col] = this[row, col];
                }
        }

        void RestoreDistMatrix()
        {
            // Copies only enabled rows and columns. Init enables all of them first, so there the
            // whole matrix is restored.
            foreach (var row in Rows)
                foreach (var col in Cols)
                    this[row, col] = m_MatrixOfDistances[row, col];
        }

        void ApplyCorrections()
        {
            // A Position listed twice just sets the same cell again.
            foreach (var correction in Corrections)
                this[correction.Row, correction.Col] = double.NaN;
        }

        /// <summary>
        /// Resets all flags and cached minima, starts a new result list, then refills or restores
        /// the distances. Corrections are applied last so a restore cannot bring back a forbidden
        /// cell.
        /// </summary>
        void Init()
        {
            for (var i = 0; i < Dimension; i++)
            {
                m_Elements[i].ColEnabled = true;
                m_Elements[i].RowEnabled = true;
                m_Elements[i].MinRowValue = double.NaN;
                m_Elements[i].MinColValue = double.NaN;
            }

            m_Sorted = new List<IMapLink>();

            // GetOptimizedRoute sets m_Matrix to null when the size grows, forcing a full refill
            // instead of a restore.
            if (m_Matrix == null || m_MatrixOfDistances == null)
                FillDistMatrix();
            else
                RestoreDistMatrix();

            ApplyCorrections();

        }

        /// <summary>
        /// Among zero cells, keeps those with the largest penalty: the smallest other value in the
        /// row plus the smallest other value in the column. For each kept cell it computes the
        /// bound left after removing that row and column. It returns the cell with the smallest
        /// bound, or null if there is no zero. Example: a zero at 1:2 whose row otherwise has
        /// minimum 3 and column minimum 5 scores 8 and beats a zero scoring 6.
        /// </summary>
        Position FindMaxZeroPower()
        {
            var zeros = new List<Position>();
            // Starting at 0 means zeros with a penalty of 0 are still collected.
            var max = 0D;

            foreach (var row in Rows)
                foreach (var col in Cols)
                    // Only actual distances are processed.
                    if (!this[row, col].Equals(double.NaN) && this[row, col] == 0)
                    {
                        // Length of the gap.
                        var current = MinRowValue(row, col) + MinColValue(col, row);

                        // Only max lengths are processed.
                        if (current >= max)
                        {
                            // A strictly larger penalty drops all candidates kept so far; an equal
                            // one is added beside them.
                            if (current > max)
                            {
                                max = current;
                                zeros = new List<Position>();
                            }

                            // The row and column are disabled only while MatrixReduction(true)
                            // measures the remaining bound, then enabled again. That call also
                            // overwrites the stored row and column minima.
                            DisableRowCol(row, col);
                            zeros.Add(new Position(row, col, MatrixReduction(true)));
                            EnableRowCol(row, col);
                        }
                    }

            if (zeros.Count == 0)
                return null;

            // On equal Power the earliest candidate wins, since only a strictly smaller value
            // replaces it.
            var result = zeros[0];
            for (var i = 1; i < zeros.Count; i++)
                if (zeros[i].Power < result.Power)
                    result = zeros[i];

            return result;
        }

        /// <summary>
        /// Linear scan of enabled rows. An index of -1 yields false, so the last-link step skips a
        /// fixed point that was not set.
        /// </summary>
        bool HasRowEnabled(int row)
        {
            foreach (var rowEl in Rows)
                if (rowEl == row)
                    return true;

            return false;
        }

        bool HasColEnabled(int col)
        {
            foreach (var colEl in Cols)
                if (colEl == col)
                    return true;

            return false;
        }

        /// <summary>
        /// Taking link row to col means row has been left and col entered, so neither can be used
        /// that way again.
        /// </summary>
        public void DisableRowCol(int row, int col)
        {
            m_Elements[row].RowEnabled = false;
            m_Elements[col].ColEnabled = false;
        }

        public void EnableRowCol(int row, int col)
        {
            m_Elements[row].RowEnabled = true;
            m_Elements[col].ColEnabled = true;
        }

        /// <summary>
        /// Smallest non-NaN value in the row over enabled columns other than except. Returns
        /// double.MaxValue when there is none; except = -1 excludes nothing.
        /// </summary>
        public double MinRowValue(int row, int except)
        {
            var min = double.MaxValue;

            foreach (var col in Cols)
                if (col != except && !double.IsNaN(this[row, col]) && this[row, col] < min)
                    min = this[row, col];

            return min;
        }

        /// <summary>
        /// Same rule down a column over enabled rows, with double.MaxValue when no value qualifies.
        /// </summary>
        public double MinColValue(int col, int except)
        {
            var min = double.MaxValue;

            foreach (var row in Rows)
                if (row != except && !double.IsNaN(this[row, col]) && this[row, col] < min)
                    min = m_Matrix[row, col];

            return min;
        }

        /// <summary>
        /// With checkonly, each cell is first lowered by its row's stored MinRowValue. This gives
        /// the column minimum the matrix would have after row reduction, without changing it.
        /// Example: cells 5 and 8 in rows with minima 2 and 8 become 3 and 0, so the result is 0.
        /// </summary>
        public double MinColValue(int col, int except, bool checkonly)
        {
            if (!checkonly) return MinColValue(col, except);

            var min = double.MaxValue;

            foreach (var row in Rows)
                if (row != except && !double.IsNaN(this[row, col]))
                {
                    double temp;
                    // Relies on MinRowValue having just been set by the row pass of
                    // MatrixReduction.
                    if ((temp = this[row, col] - m_Elements[row].MinRowValue) < min)
                        min = temp;
                }

            return min;
        }

        /// <summary>
        /// Only enabled columns change, so disabled parts keep their values until Init restores
        /// them.
        /// </summary>
        public void RowMinus(int row, double value)
        {
            foreach (var col in Cols)
                if (!double.IsNaN(this[row, col]))
                    this[row, col] -= value;
        }

        public void ColMinus(int col, double value)
        {
            foreach (var row in Rows)
                if (!double.IsNaN(this[row, col]))
                    this[row, col] -= value;
        }

        /// <summary>
        /// Returns the sum of row minima plus column minima of the enabled submatrix;
        /// FindMaxZeroPower compares these sums as Power. With checkOnly false the minima are also
        /// subtracted, so every row and column with a value gets a zero. Example: row [NaN, 4, 7]
        /// becomes [NaN, 0, 3] and adds 4.
        /// </summary>
        double MatrixReduction(bool checkOnly)
        {
            double p = 0;

            foreach (var row in Rows)
            {
                // The minimum is stored on the element for the column pass in check mode.
                p += m_Elements[row].MinRowValue = MinRowValue(row, -1);
                if (!checkOnly && m_Elements[row].MinRowValue > 0)
                    RowMinus(row, m_Elements[row].MinRowValue);
            }

            foreach (var col in Cols)
            {
                p += m_Elements[col].MinColValue = MinColValue(col, -1, checkOnly);
                // In check mode the matrix is left untouched; only the stored minima change.
                if (!checkOnly && m_Elements[col].MinColValue > 0)
                    ColMinus(col, m_Elements[col].MinColValue);
            }

            return p;
        }

        //--------------------------------------------------------------------------------------------------------------

        public override string ToString()
        {
            // One line per enabled row: the index first, then values rounded to two places, each
            // padded to width 10. NaN cells print as NaN.
            var res = string.Empty;

            foreach (var row in Rows)
            {
                res += row.ToString().PadLeft(10);
                foreach (var col in Cols)
                    res += System.Math.Round(this[row, col], 2).ToString().PadLeft(10);

                res += "\n";
            }

            return res;
        }

        //--------------------------------------------------------------------------------------------------------------

        public List<IMapLink> GetOptimizedRoute(IMapLocation startFrom = null, IMapLocation endAt = null)
        {
            // Fixed start and end points are found by reference. The start column and end row are
            // disabled, so nothing arrives at the start or leaves the end. Zeros are then chosen
            // until one row or column remains. Links are returned in the order they were chosen,
            // not travel order; ToArray puts them in sequence.
            Position max;

            var startIdx = -1;
            var endIdx = -1;

            // Check fixed points flags.
            if (startFrom != null)
                foreach (var element in m_Elements)
                    if (element.Location == startFrom)
                    {
                        // A start matching no element leaves startIdx at -1, so no start
                        // constraint applies.
                        startIdx = m_Elements.IndexOf(element);
                        break;
                    }

            if (endAt != null)
            {
                foreach (var element in m_Elements)
                    if (element.Location == endAt)
                    {
                        endIdx = m_Elements.IndexOf(element);
                        break;
                    }

                if (endIdx == -1)
                {
                    // An end point outside the set is appended and stays among the elements for
                    // later calls.
                    m_Elements.Add(new Element(endAt));
                    endIdx = m_Elements.Count - 1;
                    Dimension++;
                    m_Matrix = null; // the matrix grows: Init refills it
                }
            }

            // Init matrix.
            Init();

            // Set to do not compute by fixed points flags.
            if (startIdx != -1) m_Elements[startIdx].ColEnabled = false;
            // Together with the line above, no link may arrive at the start or leave the end.
            if (endIdx != -1) m_Elements[endIdx].RowEnabled = false;
            // We do not want a link like A->B->C->A so clear this link.
            if (startIdx != -1 && endIdx != -1) this[startIdx, endIdx] = double.NaN;

            // start optimization
            var cur = Cursor.Current;
            // The previous cursor is put back once the route is built.
            Cursor.Current = Cursors.WaitCursor;
            // Each pass disables one row and one column, so the loop runs at most Dimension - 1
            // times. The reverse cell of each chosen link is set to NaN, so a later pass cannot
            // take the link straight back.
            while (RowsEnabled > 1 && ColsEnabled > 1)
            {
                // Reduction is redone each pass, because disabling a row and column and adding a
                // NaN can leave rows or columns without a zero.
                MatrixReduction(false);
                // find a zero element with maximum summary of paddings
                max = FindMaxZeroPower();
                // After the reduction, no zero means every enabled cell is NaN, for example when
                // corrections forbid all remaining links. The route is then partial.
                if (max == null)
                    break;
                // add this link to result
                m_Sorted.Add(
                    new MapLink(m_Elements[max.Row].Location, m_Elements[max.Col].Location)
                    );
                // DisableRowCol row and col
                DisableRowCol(max.Row, max.Col);
                // indicate recover row:col to retrieve the direct distance required by the following computations
                m_Matrix[max.Col, max.Row] = double.NaN;
            }

            // Add last element in matrix
            max = FindMaxZeroPower();
            // No reduction precedes this pick, so only a zero left by the last pass can be taken.
            if (max != null)
            {
                // With one row left, the link is redirected to the end column if that column is
                // still enabled. With one column left, it is redirected from the start row if that
                // row is still enabled.
                if (RowsEnabled == 1 && ColsEnabled > 1 && HasColEnabled(endIdx))
                    max.Col = endIdx;
                else if (ColsEnabled == 1 && RowsEnabled > 1 && HasRowEnabled(startIdx))
                    max.Row = startIdx;

                m_Sorted.Add(
                    new MapLink(m_Elements[max.Row].Location, m_Elements[max.Col].Location)
                    );
            }

            Cursor.Current = cur;

            // Returns the field itself. ToArray removes links from the list it is given.
            return m_Sorted;
        }

        //--------------------------------------------------------------------------------------------------------------

        public void CorrectRoute(IMapLocation[] route)
        {
            // For every pair i < j of route points, j to i is always forbidden, and i to j is
            // forbidden unless it is a step of the route. This leaves only the route's own forward
            // steps among its points. Example: A,B,C keeps A to B and B to C, and forbids B to A,
            // A to C, C to A and C to B.
            var initial = ToLinkList(route);

            for (var i = 0; i < route.Length; i++)
                for (var j = i + 1; j < route.Length; j++)
                {
                    var contains = false;
                    foreach (var link in initial)
                        if (link.Start == route[i] && link.Finish == route[j])
                        {
                            contains = true;
                            break;
                        }

                    // Indices come from the constructor's array, matched by reference.
                    var idxI = System.Array.IndexOf(m_LocationsArray, route[i]);
                    var idxJ = System.Array.IndexOf(m_LocationsArray, route[j]);

                    if (idxI == -1 || idxJ == -1)
                    {
                        // The pair with the unknown point is skipped, and the remaining pairs are
                        // still processed.
                        MessageBox.Show(@"Critical Error!!! Can not identify the route points");
                        continue;
                    }

                    if (!contains)
                        Corrections.Add(new Position(idxI, idxJ));

                    Corrections.Add(new Position(idxJ, idxI));
                }
        }

        //--------------------------------------------------------------------------------------------------------------
        class Element
        {

            /// <summary>
            /// Per-location state: whether its row (leaving) and column (arriving) are still open,
            /// and the minima from the last reduction.
            /// </summary>
            public IMapLocation Location { get; private set; }

            public bool RowEnabled { get; set; }

            public bool ColEnabled { get; set; }

            public double MinRowValue { get; set; }

            public double MinColValue { get; set; }

            public Element(IMapLocation location)
            {
                Location = location;
                RowEnabled = true;
                ColEnabled = true;
                MinRowValue = double.NaN;
                MinColValue = double.NaN;
            }
        }

        //--------------------------------------------------------------------------------------------------------------

        public class Position
        {
            /// <summary>
            /// A matrix cell as source row and destination column. Power is the bound
            /// FindMaxZeroPower computed for it, and 0 for corrections.
            /// </summary>
            public int Row { get; set; }

            public int Col { get; set; }

            public double Power { get; set; }

            public Position(int row, int col, double power = 0)
            {
                Row = row;
                Col = col;
                Power = power;
            }

            public override string ToString()
            {
                return $@"{Row}:{Col} = {Power}";
            }
        }

        //--------------------------------------------------------------------------------------------------------------

        public static List<IMapLink> ToLinkList(IMapLocation[] array)
        {
            // Pairs each point with the next, so n points give n - 1 links and an empty or
            // single-point array gives none.
            var result = new List<IMapLink>();

            for (var i = 1; i < array.Length; i++)
                result.Add(new MapLink(array[i - 1], array[i]));

            return result;
        }

        public static IMapLocation[] ToArray(List<IMapLink> route, IMapLocation startFrom)
        {
            // Rebuilds a point sequence from unordered links, starting at startFrom or the first
            // link's start. Every link it uses is removed from route, so the caller's list
            // shrinks. A link starting at the current point is appended after it. Failing that, a
            // link starting inside the sequence moves the cursor there. Failing that, a link
            // ending inside the sequence has its start inserted before its end. Example: links B
            // to C and A to B, starting from A, give A, B, C.
            var ret = new List<List<IMapLocation>>();
            // An empty route cannot be converted: either route[0] or the final ret[0] has no
            // element.
            var current = startFrom ?? route[0].Start;
            var straight = true;

            while (route.Count > 0)
            {
                var found = false;

                foreach (var seq in ret)
                {
                    foreach (var link in route)
                        if (link.Start == current)
                        {
                            if (straight)
                            {
                                var pos = seq.IndexOf(link.Start);
                                // This break only leaves the link loop; found stays false and the
                                // next sequence is tried.
                                if (pos == -1) break;
                                if (seq.IndexOf(link.Finish) == -1)
                                    seq.Insert(++pos, link.Finish);
                            }
                            else
                            {
                                var pos = seq.IndexOf(link.Finish);
                                if (pos == -1) break;
                                if (seq.IndexOf(link.Start) == -1)
                                    seq.Insert(pos, link.Start);
                            }

                            route.Remove(link);
                            current = link.Finish;
                            straight = true;
                            found = true;
                            break;
                        }

                    if (found) break;
                }

                if (found)
                    continue;

                foreach (var seq in ret)
                {
                    foreach (var link in route)
                        if (seq.Contains(link.Start))
                        {
                            current = link.Start;
                            found = true;
                            break;
                        }

                    if (found) break;
                }

                if (found)
                    continue;

                // Backward mode: the next pass inserts the link's start in front of its finish
                // instead of appending.
                straight = false;

                foreach (var seq in ret)
                {
                    foreach (var link in route)
                        if (seq.Contains(link.Finish))
                        {
                            current = link.Start;
                            found = true;
                            break;
                        }

                    if (found) break;
                }

                if (found)
                    continue;

                // When no remaining link touches the sequence, it is returned and the unused links
                // stay in route.
                if (ret.Count == 1)
                    return ret[0].ToArray();

                // The first pass always reaches this point with no sequence yet and creates one
                // holding current.
                ret.Add(new List<IMapLocation> { current });
                straight = true;
            }

            return ret[0].ToArray();
        }

        public static System.TimeSpan TravelTime(double distanceM, int averageSpeedKmH)
        {
            // Speeds below 1, including 0 and negatives, fall back to 40 km/h, which also keeps
            // the divisor non-zero.
            if (averageSpeedKmH < 1)
                averageSpeedKmH = 40;

            // Metres per second is km/h divided by 3.6, so 10,000 m at 40 km/h gives 36,000 / 40 =
            // 900 s. The int cast truncates the fraction.
            var seconds = distanceM * 3.6 / averageSpeedKmH;

            return new System.TimeSpan(0, 0, (int)seconds);
        }

    }
}
