/*
 * Empty component; it declares no fields and no behaviour.
 */
using UnityEngine;

public class NodeActivateButton : MonoBehaviour
{
	
}
