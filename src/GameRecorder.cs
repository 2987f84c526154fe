/*
 * Collects each turn's moves as one text line in a shared static list and, in the editor only,
 * writes that list to a timestamped .txt file under HistoryFolder. addTurn appends lines,
 * RecordGame writes the file and then clears the list, and pressing P writes a snapshot without
 * clearing. Start must run before addTurn, because the list is created there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameRecorder : MonoBehaviour
{
    public static List<string> moveRecord;

    public static string HistoryFolder = "Assets/GameHistory";

    // Start is called before the first frame update
    private void Start()
    {
        moveRecord = new List<string>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!Application.isEditor)
            return;

        //file generating debug
        if (Input.GetKeyDown(KeyCode.P))
        {
            RecordGameHelper();
        }
    }

    //frame level records
    public static void addTurn(List<PlayerMove> turnRecord)
    {
        if (!Application.isEditor)
            return;

        string turnRecordString = "";

        foreach (PlayerMove move in turnRecord)
        {
            // Each entry is written as "id:playerType " with a trailing space; the enum name, X or
            // O, is what the replay parser matches.
            turnRecordString +=
                BoardUtilities.getID(move.parentBoard, move.coord.x, move.coord.y)
                + ":" + move.playerType
                + " ";
        }

        moveRecord.Add(turnRecordString);
    }

    public static void ClearRecorder()
    {
        if (!Application.isEditor)
            return;

        moveRecord?.Clear();
    }

    public static void RecordGame()
    {
        if (!Application.isEditor)
            return;

        RecordGameHelper();
        moveRecord.Clear();
    }

    private static void RecordGameHelper()
    {
        //record
        string file = SerializeMoveRecord();
        // The file name has no year, so two saves in the same second share a path, and
        // File.WriteAllText replaces the earlier file.
        string path = HistoryFolder + "/" + getTime() + ".txt";
        print("GAME RECORDED:" + path);
        if (!Directory.Exists(HistoryFolder + "/"))
            Directory.CreateDirectory(HistoryFolder + "/");
        File.WriteAllText(path, file);
    }

    private static string SerializeMoveRecord()
    {
        string serialization = "";

        foreach (string record in moveRecord)
        {
            serialization += record + "\n";
        }

        return serialization;
    }

    private static string getTime()
    {
        return DateTime.Now.ToString("MM-dd-HH-mm-ss");
    }
}
