namespace DictationWinForms
{
    // How dictated text is handed to the target window
    public enum TextTransferMethod
    {
        /// <summary>
        /// None has the value 0, so it is the default, and an unrecognized setting also maps to it.
        /// </summary>
        None,
        Clipboard,
        SendKeys,
    }
}
