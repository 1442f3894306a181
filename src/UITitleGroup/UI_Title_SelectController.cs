/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace UITitleGroup
{
	public class UI_Title_SelectController : MonoBehaviour
	{
	}
}
