/*
 * Picks which of the page's tr_ controls are displayed, based on two string codes, Type and Fiber,
 * plus a flag string. ShowControl runs one else-if chain over twenty Type/Fiber pairs ("1" to "4"
 * by "0" to "4"). The matching branch gives each row in its fixed set an empty inline display
 * value, and leaves rows outside that set untouched. After the chain, whichever branch ran, a flag
 * equal to "false" in any letter case sets display to none on tr_C3 through tr_C11. That step must
 * stay after the chain so the hiding wins.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using System.IO.Ports;
public partial class Forms_SendCommands : System.Web.UI.Page
{

    /// <summary>
    /// Codes must match exactly, because string == is ordinal and case-sensitive: " 1", "01" or
    /// "1.0" match no branch. A null Type or Fiber just fails every test. AddParams must be
    /// non-null, because its ToString is called on every path. Nothing here resets rows outside the
    /// chosen branch, so calling the method more than once in a request adds to the rows already
    /// shown rather than replacing them.
    /// </summary>
    private void ShowControl(string Type, string Fiber, string AddParams)
    {
        #region Fiber 0
        // Type "1" at Fiber "0" is the smallest set, 15 rows: T1, T2, T5, C1, C3–C8, P3, P5, P6,
        // DPs and DPp. Every other branch is this set plus additions. To keep that nesting, a row
        // added here must also be added to all twenty branches.
        if (Type == "1" && Fiber == "0")
        {
            // An empty display value is how this method shows a row, the opposite of the "none"
            // written at the end. Style.Add replaces the value for a key that is already present,
            // so the later "none" overrides this for C3–C11.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");

        }
        else if (Type == "2" && Fiber == "0")
        {
            // Type "2" differs from Type "1" by exactly three rows: T3, T4 and C2. The same
            // difference holds between Type "4" and Type "3" at every Fiber value, and no
            // odd-numbered Type branch shows T3, T4 or C2. Here that gives 18 rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "3" && Fiber == "0")
        {
            // At every Fiber, Type "3" adds P4, P7 and DPp1 to the Type "1" set. Only at Fiber "0"
            // does it also add C9–C11, because from Fiber "1" up the Type "1" set already reaches
            // past C11. Example: at Fiber "0", Type "1" shows 15 rows and Type "3" shows 21 (15
            // plus C9, C10, C11, P4, P7, DPp1).
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        else if (Type == "4" && Fiber == "0")
        {
            // Type "4" combines the Type "2" and Type "3" additions, giving the largest Fiber "0"
            // set: 15 + 3 + 6 = 24 rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        #endregion

        #region Fiber 1
        else if (Type == "1" && Fiber == "1")
        {
            // Moving from Fiber "0" to "1" extends the Type "1" C range from C8 to C13 and adds
            // P8, for 21 rows. After this, each Fiber step adds two more C rows and one more P
            // row: Fiber n, for n from 1 to 4, shows C up to C(11+2n) and P8 through P(7+n). For
            // example, Fiber "3" reaches C17 and P10.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");

        }
        else if (Type == "2" && Fiber == "1")
        {
            // Type "2" at Fiber "1" is the Type "1" Fiber "1" set plus T3, T4 and C2, 24 rows.
            // With C2 included, the shown C range is an unbroken C1–C13 only for the even Types.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "3" && Fiber == "1")
        {
            // Type "3" at Fiber "1" adds P4, P7 and DPp1 to the Type "1" Fiber "1" set; C9–C11 are
            // not new here. That makes 24 rows, with P3 through P8 now unbroken.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        else if (Type == "4" && Fiber == "1")
        {
            // This is the largest Fiber "1" set, 27 rows: every T row, C1–C13, P3–P8 and all three
            // DP rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        #endregion

        #region Fiber 2
        else if (Type == "1" && Fiber == "2")
        {
            // Fiber "2" adds C14, C15 and P9 to the Type "1" set, for 24 rows. The gaps are the
            // same as for Type "1" at lower Fibers: no C2, T3, T4, P4, P7 or DPp1.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "2" && Fiber == "2")
        {
            // Type "2" at Fiber "2" has 27 rows: the Type "1" Fiber "2" set plus T3, T4 and C2.
            // Else-if stops at the first true test, and no two branches test the same pair, so at
            // most one branch runs per call.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "3" && Fiber == "2")
        {
            // Worked example with Type "3" and Fiber "2": the ten tests above fail and this
            // eleventh one matches, showing 27 rows. If AddParams is "False", the loop at the end
            // then hides C3–C11. That leaves 18 rows displayed: T1, T2, T5, C1, C12–C15, P3–P9,
            // DPs, DPp and DPp1.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        else if (Type == "4" && Fiber == "2")
        {
            // Type "4" at Fiber "2" shows every row the Fiber "2" branches use, 30 rows: T1–T5,
            // C1–C15, P3–P9 and the three DP rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        #endregion

        #region Fiber 3
        else if (Type == "1" && Fiber == "3")
        {
            // Fiber "3" adds C16, C17 and P10 to each Type's Fiber "2" set, which gives Type "1"
            // 27 rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "2" && Fiber == "3")
        {
            // Type "2" at Fiber "3" has 30 rows: the Type "1" Fiber "3" set plus T3, T4 and C2.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "3" && Fiber == "3")
        {
            // Type "3" at Fiber "3" has 30 rows: the Type "1" Fiber "3" set plus P4, P7 and DPp1,
            // so all of P3–P10 show.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        else if (Type == "4" && Fiber == "3")
        {
            // Type "4" at Fiber "3" has 33 rows: every T row, C1–C17, P3–P10 and all three DP
            // rows.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        #endregion

        #region Fiber 4
        else if (Type == "1" && Fiber == "4")
        {
            // Fiber "4" is the last Fiber value tested; it adds C18, C19 and P11, giving Type "1"
            // 30 rows. A Fiber of "5" or more, or a Type outside "1"–"4", matches no branch. In
            // that case the chain changes no row, and only the AddParams step below can act.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_C18.Style.Add("display", "");
            this.tr_C19.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_P11.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "2" && Fiber == "4")
        {
            // Type "2" at Fiber "4" has 33 rows: the Type "1" Fiber "4" set plus T3, T4 and C2, so
            // C1–C19 show unbroken.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_C18.Style.Add("display", "");
            this.tr_C19.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_P11.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
        }
        else if (Type == "3" && Fiber == "4")
        {
            // Type "3" at Fiber "4" has 33 rows, adding P4, P7 and DPp1 to the Type "1" Fiber "4"
            // set.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_C18.Style.Add("display", "");
            this.tr_C19.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_P11.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        else if (Type == "4" && Fiber == "4")
        {
            // Type "4" at Fiber "4" shows every row this method names, 36 in all: T1–T5, C1–C19,
            // P3–P11, DPs, DPp and DPp1. No branch names P1 or P2, so this method never changes
            // their display.
            this.tr_T1.Style.Add("display", "");
            this.tr_T2.Style.Add("display", "");
            this.tr_T3.Style.Add("display", "");
            this.tr_T4.Style.Add("display", "");
            this.tr_T5.Style.Add("display", "");
            this.tr_C1.Style.Add("display", "");
            this.tr_C2.Style.Add("display", "");
            this.tr_C3.Style.Add("display", "");
            this.tr_C4.Style.Add("display", "");
            this.tr_C5.Style.Add("display", "");
            this.tr_C6.Style.Add("display", "");
            this.tr_C7.Style.Add("display", "");
            this.tr_C8.Style.Add("display", "");
            this.tr_C9.Style.Add("display", "");
            this.tr_C10.Style.Add("display", "");
            this.tr_C11.Style.Add("display", "");
            this.tr_C12.Style.Add("display", "");
            this.tr_C13.Style.Add("display", "");
            this.tr_C14.Style.Add("display", "");
            this.tr_C15.Style.Add("display", "");
            this.tr_C16.Style.Add("display", "");
            this.tr_C17.Style.Add("display", "");
            this.tr_C18.Style.Add("display", "");
            this.tr_C19.Style.Add("display", "");
            this.tr_P3.Style.Add("display", "");
            this.tr_P4.Style.Add("display", "");
            this.tr_P5.Style.Add("display", "");
            this.tr_P6.Style.Add("display", "");
            this.tr_P7.Style.Add("display", "");
            this.tr_P8.Style.Add("display", "");
            this.tr_P9.Style.Add("display", "");
            this.tr_P10.Style.Add("display", "");
            this.tr_P11.Style.Add("display", "");
            this.tr_DPs.Style.Add("display", "");
            this.tr_DPp.Style.Add("display", "");
            this.tr_DPp1.Style.Add("display", "");
        }
        #endregion

        // This runs after the chain whichever branch matched, including when none did. ToLower
        // makes the test case-insensitive, so "False" or "FALSE" also hide the rows. "true", an
        // empty string, or "false " with a trailing space leave the chain's result as it is. A
        // null AddParams throws here, after the chain has already changed styles.
        if (AddParams.ToString().ToLower() == "false")
        {
            // Both bounds are inclusive, so the loop covers nine rows, tr_C3 through tr_C11. C1,
            // C2 and C12 upward stay as the chain left them; with Type "1", Fiber "1" and flag
            // "false", the visible C rows drop to C1, C12 and C13. The range is fixed rather than
            // tied to Type or Fiber. So for Type "1" at Fiber "0" it also sets none on C9–C11,
            // even though that branch never showed them.
            for (int i = 3; i <= 11; i++)
            {
                // Rows here are found by a built ID rather than through the tr_ fields used above,
                // so each name must match an ID that Page.FindControl can resolve. The explicit
                // cast throws InvalidCastException if a control with that ID exists but is not an
                // HtmlControl. A null result passes the cast unchanged.
                System.Web.UI.HtmlControls.HtmlControl lblMessage = (System.Web.UI.HtmlControls.HtmlControl)this.Page.FindControl("tr_C" + (i));
                // A missing ID returns null and that row is skipped rather than throwing, so the
                // loop still finishes when some of tr_C3–tr_C11 cannot be found.
                if (lblMessage != null)
                {
                    // Style.Add replaces a key that is already present, so this "none" overwrites
                    // the empty display value the chain gave the same row earlier in the call.
                    // Moving this loop above the chain would let the chain undo the hiding for any
                    // row its branch lists.
                    lblMessage.Style.Add("display", "none");
                }

            }
        }
    }
}
