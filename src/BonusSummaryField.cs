using System.Globalization;
using UnityEngine;

/// <summary>
/// The summary window's fields: the total won (label "TotalWin"), shrunk to fit when long.
/// </summary>
public class BonusSummaryField : MonoBehaviour
{
    private const string TOTAL_WIN_LABEL = "TotalWin";
    private const int MAX_FITTING_CHARACTERS = 10;

    private UILabel _totalWin;

    public virtual void PopulateFields(SummaryObject summary)
    {
        _totalWin = FindLabel(TOTAL_WIN_LABEL);
        _totalWin.text = summary.TotalWin.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Scales the fields down so a total longer than the space fits; a short one keeps full size.
    /// </summary>
    public void Resize()
    {
        int length = _totalWin.text.Length;
        transform.localScale = length > MAX_FITTING_CHARACTERS ? Vector3.one * ((float)MAX_FITTING_CHARACTERS / length) : Vector3.one;
    }

    protected UILabel FindLabel(string labelName)
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == labelName)
            {
                return labels[i];
            }
        }
        return null;
    }
}
