/*
 * Exposes the awake, enable, start, disable and destroy lifecycle messages as inspector-assigned
 * UnityEvents, invoking each from its message.
 */
using UnityEngine;
using UnityEngine.Events;
public class GameobjectEvents : MonoBehaviour
{
    public UnityEvent enable;
    public UnityEvent disable;
    public UnityEvent awake;
    public UnityEvent start;
    public UnityEvent destroy;

    public void OnEnable()
    {
        enable.Invoke();
    }

    void OnDisable()
    {
        disable.Invoke();
    }

    void Awake()
    {
        awake.Invoke();
    }
    void Start()
    {
        start.Invoke();
    }
    void OnDestroy()
	{
        destroy.Invoke();
	}


}
