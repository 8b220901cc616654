// Stand-in for NGUI (Tasharen): UIButton; a click runs its onClick delegates (a host taps it with EventDelegate.Execute(button.onClick)).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}
