/*
 * An empty singleton component that adds nothing to its base.
 */
using UnityEngine;

public class UIController : SingletonUnity<UIController>
{
}
