/*
 * Spawns a copy of prefab at this object's position and rotation at once, then again every
 * Interval seconds while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
  public Transform prefab;

  public float Interval = 8f;

  void Start()
  {
    StartCoroutine(SpawnObject());
  }

  private IEnumerator SpawnObject()
  {
    while (true)
    {
      Instantiate(this.prefab, transform.position, transform.rotation);

      yield return new WaitForSeconds(Interval);
    }
  }
}
