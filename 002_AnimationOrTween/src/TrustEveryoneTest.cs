/*
 * Calls TrustEveryoneBinding.TrustEveryone once when the component starts.
 */
using UnityEngine;

public class TrustEveryoneTest : MonoBehaviour
{
	void Start ()
	{
		TrustEveryoneBinding.TrustEveryone();
	}
}
