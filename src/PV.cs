using UnityEngine;

/// <summary>
/// Preset values shared by the scripts.
/// </summary>
public static class PV {

	public static readonly Vector3 V_0_0_0 = Vector3.zero;
	public static readonly Vector3 V_1_1_1 = Vector3.one;
	public static readonly WaitForSeconds P2 = new WaitForSeconds (0.2f);
	public static readonly WaitForSeconds S1P5 = new WaitForSeconds (1.5f);
}
