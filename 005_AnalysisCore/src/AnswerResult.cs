/// <summary>
/// Outcome of checking an answer; Correct is 0, so an unset value reads as Correct.
/// </summary>
public enum AnswerResult
{
    Correct,
    EmptyString,
    OneLetter,
    TwoLetter,
    ExtraWord,
    ExtraWordRepeat,
    NotAWord
}
