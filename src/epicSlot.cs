/*
 * Hooks the BTN_Upgrade buttons under up to three groups of slot objects to OnUpgrade, giving each
 * button a running number from 1 to 15 so one handler can tell which was pressed. All wiring
 * happens once in Awake, group by group. An empty first group is simply skipped. An empty second
 * group also stops the third group from being wired.
 */
using UnityEngine;

public class epicSlot : MonoBehaviour
{
	/// <summary>
	/// First group. When it is not empty it needs at least six entries, because elements 1 to 5 are
	/// wired and element 0 is left alone. Each wired element needs a child named BTN_Upgrade that
	/// carries a UIButton.
	/// </summary>
	public GameObject[] setBtns01;

	/// <summary>
	/// Second group, with the same layout rule. Its buttons get numbers 6 to 10, and leaving it
	/// empty also skips setBtns03.
	/// </summary>
	public GameObject[] setBtns02;

	/// <summary>
	/// Third group, wired only when setBtns02 is not empty. Its buttons get numbers 11 to 15.
	/// </summary>
	public GameObject[] setBtns03;

	private void Awake()
	{
		EventDelegate eventDelegate = new EventDelegate(this, "OnUpgrade");
		if (this.setBtns01.Length > 0)
		{
			// Each button gets its own EventDelegate because the parameter value is stored on the
			// delegate. Sharing one delegate would make every button pass the last number set. In
			// this group the number equals the element index, e.g. setBtns01[3] passes 3.
			eventDelegate = new EventDelegate(this, "OnUpgrade");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(1);
			this.setBtns01[1].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
			eventDelegate = new EventDelegate(this, "OnUpgrade");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(2);
			this.setBtns01[2].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
			eventDelegate = new EventDelegate(this, "OnUpgrade");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(3);
			this.setBtns01[3].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
			eventDelegate = new EventDelegate(this, "OnUpgrade");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(4);
			this.setBtns01[4].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
			eventDelegate = new EventDelegate(this, "OnUpgrade");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(5);
			this.setBtns01[5].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		}
		if (this.setBtns02.Length == 0)
		{
			return;
		}
		// Numbers here are 5 plus the element index, e.g. setBtns02[3] passes 8.
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(6);
		this.setBtns02[1].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(7);
		this.setBtns02[2].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(8);
		this.setBtns02[3].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(9);
		this.setBtns02[4].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(10);
		this.setBtns02[5].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		if (this.setBtns03.Length == 0)
		{
			return;
		}
		// Numbers here are 10 plus the element index, e.g. setBtns03[5] passes 15.
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(11);
		this.setBtns03[1].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(12);
		this.setBtns03[2].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(13);
		this.setBtns03[3].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(14);
		this.setBtns03[4].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
		eventDelegate.parameters[0] = new EventDelegate.Parameter(15);
		this.setBtns03[5].transform.Find("BTN_Upgrade").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnUpgrade");
	}

	private void OnUpgrade(int idx)
	{
	}
}
