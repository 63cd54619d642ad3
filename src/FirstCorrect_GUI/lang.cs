namespace FirstCorrect_GUI
{
    /// <summary>
    /// Language of the window's texts, chosen by the language buttons.
    /// </summary>
    public enum lang
    {
        Chinese,
        English
    }
}
