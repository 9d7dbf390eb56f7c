/*
 * Tracks one run's score. The Add methods raise the egg, distance and kill counts, which are held
 * in ObscuredTypes fields, and most of them also push the new totals to the HUD and the debug log.
 * GetFinalScore multiplies each count by its per-unit rate from the game params and adds the three
 * results. OnInit loads the stored best score, which UpdateBestScore then compares against.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVOVIO.Engine;

[Serializable]
public class DodoGameScore
{
	private ObscuredInt m_EggCounter = 0;
	private ObscuredInt m_GoldEggCounter = 0;
	private ObscuredFloat m_DistanceTraveled = 0.0f;
	private ObscuredInt m_EnemiesKilled = 0;

	private ObscuredLong m_BestScore = 0L;
	private ObscuredBool m_IsBestScore = false;

	public int EggCounter			{ get { return m_EggCounter; } }
	public float DistanceTraveled	{ get { return m_DistanceTraveled; } }
	public int EnemiesKilled		{ get { return m_EnemiesKilled; } }

	public long BestScore			{ get { return m_BestScore; } }
	public bool IsBestScore			{ get { return m_IsBestScore; } }

	public void OnInit()
	{
		// Call this before UpdateBestScore; otherwise the best starts at 0 and any positive final
		// score counts as a new best.
		m_BestScore = Singleton<AccountManager>.Instance.userAccount.bestScore;

		Singleton<InGameDebugLog>.Instance.RegisterValue<float>("Best Score", m_BestScore);
	}

	public void AddEgg(int amount, bool gold)
	{
		int eggs = amount;

		if (gold)
		{
			// Gold eggs count as amount times the bonus multiplier. With amount 1 and multiplier 3,
			// the count rises by 3.
			eggs *= DodoGameManager.instance._GameParams._ItemParam._IndianaBonusMultiplier;
			// The gold counter has no public getter and only feeds the debug log.
			m_GoldEggCounter++;
		}

		// Safe add !
		m_EggCounter += eggs;

		DodoGameManager.instance._HUD.SetEggs(m_EggCounter);

		Singleton<InGameDebugLog>.Instance.RegisterValue<int>("Eggs", m_EggCounter);
		Singleton<InGameDebugLog>.Instance.RegisterValue<int>("Gold Eggs", m_GoldEggCounter);
	}

	public void AddDistanceTraveled(int amount)
	{
		// Safe add !
		m_DistanceTraveled += amount;

		// The HUD shows whole metres only, so 12.7 displays as 12.
		DodoGameManager.instance._HUD.SetDistance((int)m_DistanceTraveled);

		Singleton<InGameDebugLog>.Instance.RegisterValue<float>("Distance", m_DistanceTraveled);
	}

	/// <summary>
	/// Unlike the other Add methods, this one updates no HUD value.
	/// </summary>
	public void AddEnemyKilled(int amount)
	{
		// Safe add !
		m_EnemiesKilled += amount;

		Singleton<InGameDebugLog>.Instance.RegisterValue<int>("Enemies killed", m_EnemiesKilled);
	}

	public int GetEggScore()
	{
		return m_EggCounter * DodoGameManager.instance._GameParams._GameplayParam._PointPerEgg;
	}

	public int GetDistanceScore()
	{
		// The product is truncated to an int: 12.7 m at rate 2 gives 25.
		return (int)(m_DistanceTraveled * DodoGameManager.instance._GameParams._GameplayParam._PointPerMeter);
	}

	public int GetEnemyKilledScore()
	{
		return m_EnemiesKilled * DodoGameManager.instance._GameParams._GameplayParam._PointPerEnemyKilled;
	}

	public int GetFinalScore()
	{
		// Global score
		return GetEggScore() + GetDistanceScore() + GetEnemyKilledScore();
	}

	public void UpdateBestScore()
	{
		ObscuredInt score = GetFinalScore();

		// The int score is compared with the long best. Nothing in this class clears
		// m_IsBestScore, so once set it stays true.
		if(score > m_BestScore)
		{
			m_BestScore = (long)score;
			m_IsBestScore = true;
			Singleton<InGameDebugLog>.Instance.RegisterValue<float>("Best Score", m_BestScore);
		}
	}
}
