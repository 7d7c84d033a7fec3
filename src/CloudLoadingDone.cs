/*
 * Handler signature passing a LoadMessages result; ICloudSave raises it through
 * onCloudLoadingDone.
 */
using UnityEngine;

public delegate void CloudLoadingDone(LoadMessages errorMessage);
