// TEMPORARY skeleton (owner: level helper) - delete each line when its real file exists.
using UnityEngine;
public class PlayerInputController : MonoBehaviour { }
