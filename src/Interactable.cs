/*
 * Exposes three events that can be assigned in the Inspector and are fired by calling Hit, Enter
 * and Exit. Each call runs every listener registered on the matching event.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    /// <summary>
    /// Serializable subclasses, so listeners assigned in the Inspector are saved with the
    /// component.
    /// </summary>
    [System.Serializable]
    public class ButtonClickedEvent : UnityEvent{};

    [System.Serializable]
    public class ButtonEnterEvent : UnityEvent{};

    [System.Serializable]
    public class ButtonExitEvent : UnityEvent{};


    [HideInInspector]
    public float lagTime;


    // Event delegates triggered on click.
    [SerializeField]
    public ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    [SerializeField]
    public ButtonEnterEvent m_OnEnter = new ButtonEnterEvent();

    [SerializeField]
	public ButtonExitEvent m_OnExit = new ButtonExitEvent();


    public void Hit(){
        m_OnClick.Invoke();
    }

    public void Enter(){
        m_OnEnter.Invoke();
    }

    public void Exit()
    {
        m_OnExit.Invoke();
    }
	
	void Update()
	{
     
     }

}
