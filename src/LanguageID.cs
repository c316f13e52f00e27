//多语言文本编号，也是 LanguageManager 表中的列
public enum LanguageID
{
    /// <summary>
    /// Each value's position is a column index into LanguageManager's rows, so the order here must
    /// match the order of the strings there.
    /// </summary>
    BtnContinue,
    BtnYes,
    BtnNo,
    BtnNextLevel,
    BtnReStart,
    BtnOtherLevel,
    BtnGetAnswer,
    TipNet,
    WatchAdTitle,
    WatchAdContent,
    AppraiseTitle,
    AppraiseContent,
    NetErrorTitle,
    NetErrorContent,
    ResultSuccess,
    ResultFailed,
}
