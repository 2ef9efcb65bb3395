using UnityEngine;

namespace Branovia.FindCommon.Helpers
{
	public class ServicesHelper : MonoBehaviour
	{
	}
}
