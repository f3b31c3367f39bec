/*
 * Checks each frame whether the Escape key went down in that frame.
 */
using UnityEngine;

public class QuitOnEscapeOrBack : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		}
	}
}
