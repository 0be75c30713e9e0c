/*
 * Adds per-row totals to a count table and writes any DataTable out as a comma-separated file.
 * sumDiff treats column 2 as the expected count and every column from index 3 up to the two it
 * appends as partial counts. CreateCSVfile writes one header line of columns and then one line per
 * row. The two methods do not call each other, so sumDiff must run before CreateCSVfile if the
 * Total and Difference columns are to appear in the file.
 */
using System;
using System.Data;
using System.IO;

namespace Split_OST.Common
{
    /// <summary>
    /// this is a Csv report creation class
    /// </summary>
    public class CSVReport
    {
        /// <summary>
        /// This method is used to find the difference count from the actual count.
        /// </summary>
        internal void sumDiff(DataTable p_objCompareTable)
        {
            try
            {
                int sum = 0;
                int diff = 0;
                // Both columns are appended at the end, so afterwards they are always the last two
                // and the loops below find them by position. A second call on the same table
                // throws on the duplicate name and only logs.
                p_objCompareTable.Columns.Add("Total", typeof(int));
                p_objCompareTable.Columns.Add("Difference", typeof(int));
                for (int j = 0; j < p_objCompareTable.Rows.Count; j++)
                {
                    sum = 0;

                    // Starts at index 3 and stops before the two new columns. For example, a row
                    // with column 2 = 10 and columns 3 and 4 = 4 and 5 gets Total 9 and Difference
                    // 1.
                    for (int i = 3; i < p_objCompareTable.Columns.Count - 2; i++)
                    {
                        try
                        {
                            // A cell that cannot be cast to int, such as DBNull, adds nothing to
                            // the sum instead of stopping the row.
                            sum += (int)p_objCompareTable.Rows[j][i];
                        }
                        catch (Exception)
                        {


                        }
                    }
                    p_objCompareTable.Rows[j][p_objCompareTable.Columns.Count - 2] = sum;
                    diff = (int)p_objCompareTable.Rows[j][2] - sum;
                    p_objCompareTable.Rows[j][p_objCompareTable.Columns.Count - 1] = diff;
                }
            }
            catch (Exception objEx)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(DateTime.Now.ToString() + "CSVReport    ->  sumDiff ->  " + objEx.StackTrace + Environment.NewLine + objEx.Message);
            }
        }

        /// <summary>
        /// This method is used to create a csv file using the data in the datatable.
        /// </summary>
        /// <param name="dtable">The supplied data table </param>
        /// <param name="strFilePath">The supplied file path</param>
        public void CreateCSVfile(DataTable dtable, string strFilePath)
        {
            string strValue = null;


            // Passing false overwrites any existing file at the path rather than appending to it.
            StreamWriter sw = new StreamWriter(strFilePath, false);

            int iColCount = dtable.Columns.Count;
            for (int i = 0; i < iColCount; i++)
            {
                sw.Write(dtable.Columns[i]);
                if (i < iColCount - 1)
                {
                    sw.Write(",");
                }
            }
            sw.Write(sw.NewLine);
            foreach (DataRow dr in dtable.Rows)
            {
                for (int i = 0; i < iColCount; i++)
                {
                    // A DBNull cell still gets its separating comma, so it appears as an empty
                    // field.
                    if (!Convert.IsDBNull(dr[i]))
                    {
                        strValue = dr[i].ToString();
                        // Turns these escaped sequences back into their characters, so "a%2Fb" is
                        // written as "a/b".
                        strValue = strValue.Replace("%2F", "/");
                        strValue = strValue.Replace("%25", "%");
                        strValue = strValue.Replace("%5C", "\\");
                        sw.Write(strValue);
                    }
                    if (i < iColCount - 1)
                    {
                        sw.Write(",");
                    }
                }
                sw.Write(sw.NewLine);
            }
            sw.Close();
        }
        
    }


}
