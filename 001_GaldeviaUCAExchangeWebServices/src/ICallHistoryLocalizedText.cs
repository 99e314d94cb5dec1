namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// structure holding localized version strings for generating templates for exchange items
    /// </summary>
    public interface ICallHistoryLocalizedText
    {
        string NumberLabel { get; set; }

        string EmailLabel { get; set; }

        string ImLabel { get; set; }

        string DurationLabel { get; set; }

        string StartTimeLabel { get; set; }

        string MissedLabel { get; set; }
    }
}
