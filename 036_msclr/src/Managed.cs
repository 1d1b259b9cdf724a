/*
 * Declares an empty public class whose static LoadCLR method and constructor do nothing.
 */
using System.Runtime;

using d;

using msclr;
using msclr.interop;

public class Managed
{
	public static void LoadCLR()
	{
	}

	public Managed()
	{
	}
}
