// Stands in for the Bead ad SDK (its 480 exit ad): prints each call.
using System;

public class UnityBeadSDK
{
	public void initializeBead480AD(string beadId)
	{
		Console.WriteLine("[Ad] Bead init " + beadId);
	}

	public void show480AD()
	{
		Console.WriteLine("[Ad] Bead show");
	}
}
