/*
 * Declares an empty subclass, so all behaviour comes from GenericInterfaceController.
 */
using UnityEngine;

public class InstructionsController : GenericInterfaceController {
}
