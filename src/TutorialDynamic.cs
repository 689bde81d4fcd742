/// <summary>
/// The in-level tutorial; its button closes it.
/// </summary>
public class TutorialDynamic : MonoBehaviourSingletonPersistent<TutorialDynamic>
{
    public bool Active;

    public void PressButton()
    {
        Active = false;
    }
}
