// TEMPORARY skeleton (owner: billing helper) - delete each line when its real file exists.
using UnityEngine;
public class OtherFreeStuff : MonoBehaviour { }
