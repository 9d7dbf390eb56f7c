/*
 * Extends BoosterParameters with a count of bonus lives, an invincibility time and an egg pickup
 * radius.
 */
using TELVOVIO.Engine;

public class DodoBoosterParameters : BoosterParameters
{
    public int m_LifeBonusLives = 3;
    public float m_LifeInvincibilityTime = 2f;
    public float m_EggsPickupRadius = 1f;
}
