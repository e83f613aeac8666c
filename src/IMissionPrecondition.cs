/*
 * Contract for a parameterless check that returns a bool.
 */
using UnityEngine;

public interface IMissionPrecondition {
	bool CheckPrecondition();
}
