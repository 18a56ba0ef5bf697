using System;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// 数値を入力するテキストボックス。フォーカスを失った時に範囲内へ丸め、小数桁で表示する。
/// </summary>
internal sealed class NumericBox : TextBox
{
    /// <summary>
    /// Must be 0 to 28, or Math.Round in OnLeave throws.
    /// </summary>
    private int m_decimalPlaces;
    private decimal m_maximum = decimal.MaxValue;
    private decimal m_minimum = decimal.MinValue;
    private bool m_allowEmpty;
    private bool m_formatOnLeave;

    /// <summary>
    /// 値 (空または数値でない時は null)
    /// </summary>
    internal decimal? GetValue()
    {
        decimal value;
        // Accepts the current culture's group and decimal separators: "1,234.5" in en-US gives
        // 1234.5. Exponents are rejected.
        if (!decimal.TryParse(this.Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// 値の設定
    /// </summary>
    internal void SetValue(decimal? value)
    {
        if (!value.HasValue)
        {
            this.Text = string.Empty;
            return;
        }
        // With 2 places, 3.5 is shown as "3.50".
        this.Text = m_formatOnLeave ? value.Value.ToString("F" + m_decimalPlaces) : value.Value.ToString();
    }

    /// <summary>
    /// 小数桁数の設定
    /// </summary>
    internal void SetDecimalPlaces(int decimalPlaces)
    {
        m_decimalPlaces = decimalPlaces;
    }

    /// <summary>
    /// 最大値の設定
    /// </summary>
    internal void SetMaximum(decimal maximum)
    {
        m_maximum = maximum;
    }

    /// <summary>
    /// 最小値の設定
    /// </summary>
    internal void SetMinimum(decimal minimum)
    {
        m_minimum = minimum;
    }

    /// <summary>
    /// 空欄 (値 null) を許すかどうか
    /// </summary>
    internal void SetAllowEmpty(bool allowEmpty)
    {
        m_allowEmpty = allowEmpty;
    }

    /// <summary>
    /// フォーカスを失った時に小数桁で表示するかどうか
    /// </summary>
    internal void SetFormatOnLeave(bool formatOnLeave)
    {
        m_formatOnLeave = formatOnLeave;
    }

    protected override void OnLeave(EventArgs e)
    {
        decimal? value = this.GetValue();
        if (value.HasValue)
        {
            // Clamps first, then rounds half to even. With 2 places, 2.345 becomes 2.34, and a
            // value over the maximum becomes the maximum.
            value = Math.Round(Math.Min(m_maximum, Math.Max(m_minimum, value.Value)), m_decimalPlaces);
        }
        else if (!m_allowEmpty)
        {
            // Empty or unreadable text becomes the minimum, which is decimal.MinValue unless
            // SetMinimum was called.
            value = m_minimum;
        }
        this.SetValue(value);
        base.OnLeave(e);
    }
}
