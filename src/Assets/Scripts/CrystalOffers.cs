/*
 * Static entry points for closing a session and showing or hiding UI.
 */
using UnityEngine;

public class CrystalOffers : MonoBehaviour
{
	public static void CloseSession()
	{
	}
	public static void ActivateUI()
	{
	}
	public static void DeactivateUI()
	{

	}
}
