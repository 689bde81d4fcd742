/// <summary>
/// Runs the player's commands.
/// </summary>
public class CmdManager
{
    public static void ExecCommand(MovePlayerCmd cmd)
    {
        cmd.Execute();
    }
}
