/*
 * Contract with one setup call and one call made on quitting.
 */
using UnityEngine;

public interface ITutorialInitializor {
  void Initialize();
  void OnQuit();
}
