/// <summary>
/// Contract for dialog animations: an implementer supplies Enter and Exit, neither taking arguments
/// nor returning a value.
/// </summary>
public interface IDialogAnim 
{
	void Enter();
    void Exit();
}
