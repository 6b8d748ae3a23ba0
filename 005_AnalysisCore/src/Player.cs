/// <summary>
/// 玩家
/// </summary>
public class Player
{
   
}
