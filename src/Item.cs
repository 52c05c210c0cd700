/// <summary>
/// The run's rules for what hits the player.
/// </summary>
public static class Item
{
    /// <summary>
    /// Adds life (negative for a hit) to the player's life; the player is dead at 0 or below.
    /// </summary>
    public static void TryDie(int life)
    {
        if (Player.Instance == null)
        {
            return;
        }
        Player.Instance.life += life;
    }
}
