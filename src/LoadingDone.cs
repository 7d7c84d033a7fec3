/*
 * Handler signature passing a LoadMessages result; ISave raises it through onLoadingDone.
 */
using UnityEngine;

public delegate void LoadingDone(LoadMessages errorMessage);
