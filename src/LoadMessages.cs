/*
 * Result code, SUCCESS as 0 and ERROR as 1, passed to LoadingDone and CloudLoadingDone handlers.
 */
using UnityEngine;

public enum LoadMessages
	{
		SUCCESS=0,ERROR=1
	 };
