/*
 * Benchmarks the device once at start and stores a quality choice. After a 0.2 s wait and two
 * skipped frames, Update sums the frame times of 60 frames, disables itself and calls Calculate.
 * Calculate decides from that total, the hardware score from GetGrade and the GPU test in
 * HasHighEndGPU. The saved choice is left alone when the player has overridden quality.
 */
using System;
using UnityEngine;

public class DeviceChecking : MonoBehaviour
{
    private bool startFPS;
    /// <summary>
    /// Sum of Time.deltaTime over the measured frames. If 60 frames take under 2 s, the game ran
    /// faster than 30 frames per second.
    /// </summary>
    private float totalTime;
    private int fpscounted;

    // Do not calculate FPS until this number of frames has passed
    private int delayedFrames = 2;

    void Start()
    {
        Invoke("WaitAndStartFPSCount", 0.2f);
    }

    void WaitAndStartFPSCount()
    {
        startFPS = true;
    }

    void Update()
    {
        if (!startFPS)
        {
            return;
        }
        if (delayedFrames > 0)
        {
            delayedFrames--;
            return;
        }
        totalTime += Time.deltaTime;
        fpscounted++;
        // The check follows the increment, so exactly 60 frames are summed. Disabling the
        // component stops any further Update calls.
        if (fpscounted > 59)
        {
            enabled = false;
            Calculate();
            return;
        }
    }

    void Calculate()
    {
        int grade = GetGrade();
        bool highend = HasHighEndGPU();

        GameStatus gameStatus = GameManager.Instance.GetGameStatus();
        
        if (!gameStatus.savedProperties.qualityOverwritten)
        {
            // Under 2 s for 60 frames (above 30 fps) gives high quality, and over 2.3 s (below
            // about 26 fps) gives low. Only totals in the band between fall back to the hardware
            // tests.
            if (totalTime < 2f)
            {
                gameStatus.savedProperties.qualityHigh = true;
            }
            else if (totalTime > 2.3f)
            {
                gameStatus.savedProperties.qualityHigh = false;
            }
            else
            {
                // Both tests must pass, and a grade of exactly 8 is not enough.
                if (grade > 8 && highend == true)
                {
                    gameStatus.savedProperties.qualityHigh = true;
                }
                else
                {

                    gameStatus.savedProperties.qualityHigh = false;
                }
            }
            gameStatus.SaveGameStatus();
        }
    }

    #region all checking functions

    private bool HasHighEndGPU()
    {
        bool HighEnd = false;
        {
            HighEnd = false;
            int NbrOnly = GetNumberFromString(SystemInfo.graphicsDeviceName);
            // Names without digits parse to 0, and numbers up to 20 are replaced by 10000, so such
            // names pass every vendor limit below.
            if (NbrOnly <= 20)
            {
                NbrOnly = 10000;
            }
            if (NbrOnly == 0)
            {
                NbrOnly = 0;
            }

            // Console and desktop devices count as high-end whatever their name or vendor.
            if (SystemInfo.deviceType == DeviceType.Console || SystemInfo.deviceType == DeviceType.Desktop)
            {
                return true;
            }

            // Vendors are matched by case-sensitive substring, and the first match decides. The
            // number from the device name must then exceed that vendor's limit: for example, 330
            // passes the 205 limit but fails the 540 one.
            if (SystemInfo.graphicsDeviceVendor.IndexOf("Imagination") >= 0)
            {
                HighEnd = NbrOnly > 540;
            }
            else if (SystemInfo.graphicsDeviceVendor.IndexOf("Qualcom") >= 0)
            {
                HighEnd = NbrOnly > 205;
            }
            else if (SystemInfo.graphicsDeviceVendor.IndexOf("ARM") >= 0)
            {
                HighEnd = NbrOnly > 300;
            }
            else if (SystemInfo.graphicsDeviceVendor.IndexOf("Broadcom") >= 0)
            {
                HighEnd = NbrOnly > 2763;
            }
            else
            {
                // A vendor that matches none of the above is high-end only if its string contains
                // NVIDIA.
                if (SystemInfo.graphicsDeviceVendor.IndexOf("NVIDIA") >= 0)
                {
                    return true;
                }
                HighEnd = false;
            }
        }
        return HighEnd;
    }

    private int GetGrade()
    {
        int grade = 0;

        //********Ram
        if (SystemInfo.systemMemorySize >= 1024)
        {
            grade = 10;
        }
        if (SystemInfo.systemMemorySize < 400)
        {
            grade = -10;
        }
        if (SystemInfo.systemMemorySize > 400 && SystemInfo.systemMemorySize <= 550)
        {
            grade = 2;
        }
        if (SystemInfo.systemMemorySize > 550 && SystemInfo.systemMemorySize <= 700)
        {
            grade = 4;
        }
        if (SystemInfo.systemMemorySize > 700 && SystemInfo.systemMemorySize < 1024)
        {
            grade = 6;
        }
        if (SystemInfo.systemMemorySize >= 300)
        {
            grade += 2;
        }
        if (SystemInfo.systemMemorySize < 170)
        {
            grade = -1;
        }
        //**********Processor count
        if (SystemInfo.processorCount == 1)
        {
            grade -= 3;
        }
        if (SystemInfo.processorCount >= 3)
        {
            grade += SystemInfo.processorCount;
        }
        //***Shadow
        if (SystemInfo.supportsShadows)
        {
            grade += 3;
        }
        //***Npot
        if (SystemInfo.npotSupport == NPOTSupport.Restricted)
        {
            grade -= 3;
        }
        if (SystemInfo.npotSupport == NPOTSupport.None)
        {
            grade -= 6;
        }
        //****Graphics device version
        int GraphicsVersion = GetNumberFromString(SystemInfo.graphicsDeviceVersion);
        if (GraphicsVersion >= 3)
        {
            grade += 2;
        }
        if (GraphicsVersion == 1)
        {
            grade -= 2;
        }

        //************max Texture
        if (SystemInfo.maxTextureSize < 4000)
        {
            grade -= 2;
        }
        else if (SystemInfo.maxTextureSize > 5000)
        {
            grade += 2;
        }
        //**********Shader Level
        if (SystemInfo.graphicsShaderLevel < 30)
        {
            grade -= 3;
        }
        else if (SystemInfo.graphicsShaderLevel >= 40)
        {
            grade += 3;
        }
        // Example: 2048 MB (12), four cores (16), shadows (19), full NPOT (19), version 3 (21),
        // texture size 8192 (23) and shader level 50 (26) give 26.
        return grade;
    }

    /// <summary>
    /// Reads the two characters after the first "API-" marker, so "API-28" gives 28. Returns -1
    /// when the marker is absent or those characters do not parse as a number.
    /// </summary>
    public static int getAPIFromString(string operatingSystem)
    {
        int pos = operatingSystem.IndexOf("API-");
        if (pos == -1)
        {
            return -1;
        }
        string subsring = operatingSystem.Substring(pos + 4, 2);
        int api = 0;
        bool success = int.TryParse(subsring, out api);
        if (success)
        {
            return api;
        }
        return -1;
    }

    /// <summary>
    /// Returns the first run of consecutive digits, or 0 when there are none. For example, "GPU-400
    /// X2" gives 400 because the space ends the run. The string must not be empty, because its
    /// first character is read directly.
    /// </summary>
    private int GetNumberFromString(string stringToParse)
    {
        int number = 0;
        string nbrParse = string.Empty;

        // If the string starts with a digit, collecting begins at index 0. Otherwise the first
        // digit found starts a fresh buffer.
        bool firstDigit = Char.IsDigit(stringToParse[0]);

        for (int i = 0; i < stringToParse.Length; i++)
        {
            if (Char.IsDigit(stringToParse[i]))
            {
                if (firstDigit)
                {
                    nbrParse += stringToParse[i];
                }
                else
                {
                    nbrParse = stringToParse[i].ToString();
                    firstDigit = true;
                }
            }
            else
            {
                if (firstDigit)
                {
                    break;
                }
            }
        }
        int.TryParse(nbrParse, out number);
        return number;
    }
    #endregion
}
