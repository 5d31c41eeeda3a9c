/*
 * A drop-down list of report periods. Fill adds the eight fixed entries and selects "komplett".
 * StartDate turns the selection into the start of the period, counted back from today at midnight.
 */
using System.Windows.Forms;
using System;
using System.Collections;

namespace GallaRen.Controls
{
public class CsTimeSpanSelector : ComboBox
    {
    private object Today = "heute";
    private object Complete = "komplett";
    private object LastWeek = "die letzte Woche";
    private object Last2Weeks = "die letzten zwei Wochen";
    private object LastMonth = "der letzte Monat";
    private object Last3Month = "die letzten 3 Monate";
    private object LastHalfYear = "das letzte halbe Jahr";
    private object LastYear = "das letzte Jahr";

    public CsTimeSpanSelector()
        {
        // DropDownList allows only the listed entries and no free text.
        DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        }

    private ArrayList EntryList = new ArrayList();

    public void Fill()
        {
        // Fill should be called once, since each call appends the eight entries again.
        Items.AddRange(new object[] {
            Complete, Today, LastWeek, Last2Weeks, LastMonth, Last3Month, LastHalfYear, LastYear
            });
        SelectedItem = Complete;
        }

    public DateTime StartDate
        {
        get
            {
            // == on object compares references, so only the field instances that Fill adds can
            // match.
            if (SelectedItem == Today)
                {
                return DateTime.Today;
                }
            else
            if (SelectedItem == LastWeek)
                {
                return DateTime.Today.AddDays(-7);
                }
            else
            if (SelectedItem == Last2Weeks)
                {
                return DateTime.Today.AddDays(-14);
                }
            else
            if (SelectedItem == LastMonth)
                {
                // AddMonths clamps to the end of the month: from a 31st, going back into a shorter
                // month lands on its last day.
                return DateTime.Today.AddMonths(-1);
                }
            else
            if (SelectedItem == Last3Month)
                {
                return DateTime.Today.AddMonths(-3);
                }
            else
            if (SelectedItem == LastHalfYear)
                {
                return DateTime.Today.AddMonths(-6);
                }
            else
            if (SelectedItem == LastYear)
                {
                return DateTime.Today.AddMonths(-12);
                }
            else
                {
                // "komplett", and no selection at all, end up here: 20 years before today.
                return DateTime.Today.AddYears(-20);
                }
            }
            }
        }
    }
