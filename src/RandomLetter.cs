using System;

static class RandomLetter
{
	static Random _random = new Random();

	public static char GetLetter()
	{
		// This method returns a random uppercase letter.
		int num = _random.Next(65, 91);
		return (char)num;
	}
}
