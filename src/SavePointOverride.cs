/*
 * On Awake, copies every condition and value set on child ConditionSetComponent and
 * ValueSetComponent objects into the DataStorage singleton, then removes its own GameObject from
 * the scene.
 */
using UnityEngine;
using SelveFen;

public class SavePointOverride : MonoBehaviour
{

  void Awake()
  {
    ConditionSetComponent[] setsComponents = GetComponentsInChildren<ConditionSetComponent>();
    ValueSetComponent[] valuesComponents = GetComponentsInChildren<ValueSetComponent>();

    // Notifications stay off for the whole batch of writes and are switched back on only after
    // both loops have run.
    MonoBehaviourSingleton<DataStorage>.Instance.notificationsEnabled = false;

    foreach (var comp in setsComponents)
    {
      MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(comp.conditionSet.conditionReference.parent, comp.conditionSet.conditionReference.condition, comp.conditionSet.equals);
    }

    foreach (var comp in valuesComponents)
    {
      MonoBehaviourSingleton<DataStorage>.Instance.SetValue(comp.valueSet.valueReference.parent, comp.valueSet.valueReference.value, comp.valueSet.equals);
    }
    MonoBehaviourSingleton<DataStorage>.Instance.notificationsEnabled = true;

    DestroyImmediate(gameObject); // After we save the state destroy this object as we shouldn't see it in game
  }
}
