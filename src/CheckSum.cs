/*
 * Builds the score string "coin:distance:version:product", where product is a derived score times
 * ten plus a check digit worked out from that score's own digits.
 */
using System;

[Serializable]
public class CheckSum
{
	public CheckSum ()
	{
	}

	public static string CalculateScore (int coin, int distance, float time, int version)
	{
		int pureScore = computePureScore(coin, distance);
		int alterdScore = computeAlterdScore(coin, distance);
		int product = alterdScore * 10;
		product += addChecksum(alterdScore);
		string name = StaticsVars.LoadUserName();
		string number = StaticsVars.LoadPhoneNumber();
		return coin + ":" + distance + ":" + version + ":" + product;
	}

	private static int computePureScore (int coin, int distance)
	{
		return coin * 4 + distance;
	}

	private static int computeAlterdScore (int coin, int distance)
	{
		// Coin 10 and distance 100 give 40.1 plus 102, which floors to 142.
		return UnityEngine.Mathf.FloorToInt((coin * 4.01f) + (distance * 1.02f));
	}

	/// <summary>
	/// Multiplies the nonzero digits, keeps the last digit of that product and returns its
	/// complement to ten, or 0. For example, 142 gives 2*4*1=8, so the check digit is 2 and product
	/// becomes 1422.
	/// </summary>
	private static int addChecksum (int score)
	{
		int checknum = score;
		int result = 0;
		while (checknum / 10 > 0)
		{
			int digit = checknum % 10;
			checknum /= 10;
			if (digit != 0)
			{
				if (result == 0)
				{
					result = digit;
				}
				else
				{
					result *= digit;
				}
			}
		}
		if (checknum != 0)
		{
			result = result == 0 ? checknum : result * checknum;
		}
		result %= 10;
		if (result != 0)
		{
			result = 10 - result;
		}
		return result;
	}
}
