/// <summary>
/// State of a tutorial. End comes first so a tutorial that was never started counts as not
/// running (UIHomeManager holds back the daily bonus and the VIP offer while any tutorial is at Start).
/// </summary>
public enum StateTutorial
{
    End,
    Start
}
