/*
 * Provides an on-screen debug console: a text field and a run button. The input is split at its
 * first space into a command name and an operand, the name is looked up in a dictionary of
 * string-returning delegates, and the result is shown as a label. The component keeps one instance
 * across scene loads. The DelegateCMDProcessor handlers read or change pet data through the DAL
 * types, list items, or load scenes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine.UI;
using DAL;

public class Test_DAL : MonoBehaviour
{
	/// <summary>
	/// Every handler receives the command name and the operand and returns the text to display.
	/// </summary>
	private delegate string DelgateCMD(string cmd,string operand);
	private static Test_DAL s_singleton = null;

	private Dictionary<string,DelgateCMD> m_scDict = null;
	private string m_lastLog = string.Empty;
    private string m_lastCmd = "M";

    public static Test_DAL GetSingleton()
    {
        return s_singleton;
    }

	public string T_help(string cmd, string operand)
	{
        string log = "<" + cmd + "> [" + operand + "]\n";
		foreach(string key in GetSingleton().m_scDict.Keys)
		{
			log += key + " ";
		}
		return log;
	}

    void Start()
    {
        // A duplicate destroys only this component; its GameObject remains.
        if (s_singleton != null)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
        s_singleton = this;
        enabled = true;
        this.name = "_Singleton_" + this.GetType().Name + "_Inited";
        InitDict();
    }

	void InitDict()
	{
        // Lets processCmd build the dictionary even if Start has not run yet.
        if (s_singleton == null)
        {
            s_singleton = this;
        }
		if(null == m_scDict)
		{
			m_scDict = new Dictionary<string, DelgateCMD>();
		}
		else
		{
			m_scDict.Clear();
		}

        // The empty key sends blank input, or input that starts with a space, to help. Add throws
        // on duplicate keys, which is why an existing dictionary is cleared first.
        m_scDict.Add(string.Empty, T_help);
        m_scDict.Add("list", T_help);
        m_scDict.Add("?", T_help);
        m_scDict.Add("help", T_help);
        m_scDict.Add("M", DelegateCMDProcessor.M);
        m_scDict.Add("ex", DelegateCMDProcessor.ex);

        m_scDict.Add("Pet", DelegateCMDProcessor.Pet);
        m_scDict.Add("ListItem", DelegateCMDProcessor.ListItem);
        m_scDict.Add("BuyItem", DelegateCMDProcessor.BuyItem);
        m_scDict.Add("EatItem", DelegateCMDProcessor.EatItem);
        m_scDict.Add("ActiveItem", DelegateCMDProcessor.ActiveItem);

        m_scDict.Add("DASM", DelegateCMDProcessor.DASM);
        m_scDict.Add("USED", DelegateCMDProcessor.USED);

        m_scDict.Add("LoadLevel", DelegateCMDProcessor.LoadLevel);
	}

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();//水平布局开始
        m_lastCmd = GUILayout.TextField(m_lastCmd);
        if (GUILayout.Button("run", GUILayout.Width(100)))
        {
            m_lastLog = processCmd(m_lastCmd);
        }
        GUILayout.EndHorizontal();//水平布局结束
        GUILayout.Label(m_lastLog);
        GUILayout.EndArea();
    }

	string processCmd(string allCmd)
	{
		// Example: "DASM 30" gives cmd "DASM" and operand "30". Only the first space splits, so
		// "ListItem a,b c" gets the operand "a,b c".
		int index = m_lastCmd.IndexOf(' ');//空格方式分割
        string cmd = string.Empty;
		string operand = string.Empty;
		if(-1==index)
		{
			cmd = allCmd;
        }
        else
        {
			cmd = allCmd.Substring(0, index);//将命令和参数分割开
			operand = allCmd.Substring(index + 1);
        }
		if(null == m_scDict)
		{
			InitDict();
			// The dictionary exists after InitDict, so this recursion goes only one level deep.
			return processCmd( allCmd);
		}
		if(!m_scDict.ContainsKey(cmd))
		{
			return "!not found cmd '" + cmd + "'";
		}
		// Exceptions thrown by a handler are not caught here or in OnGUI.
		return m_scDict[cmd](cmd ,operand);
	}
}


public class DelegateCMDProcessor
{
	/// <summary>
	/// Lists the names of public static methods, then invokes ListItem with two null arguments. The
	/// null operand lists every item, and the null cmd makes its header "&lt;&gt; []".
	/// </summary>
	public static string M(string cmd,string operand)
	{
        string log = "<" + cmd + "> [" + operand + "]\n";
		System.Type type = typeof(DelegateCMDProcessor);
		MethodInfo subMethInfo = null;
		foreach(MethodInfo methInfo in type.GetMethods())
		{
			if(methInfo.IsStatic && methInfo.IsPublic)
			{
				log += methInfo.Name + " ";
			}
			if(methInfo.Name == "ListItem")
			{
				subMethInfo = methInfo;
			}
		}
		if(null != subMethInfo)
		{
			return log + "\n" + subMethInfo.Invoke(null, new object[2]).ToString();
		}
		return log;
	}

	public static string ex(string cmd, string operand)
	{
		// Always throws, and nothing on the console path catches it.
		throw new Exception("test Exception");
	}

    public static string ListItem(string cmd, string operand)
    {
        string log = "<" + cmd + "> [" + operand + "]\n";
        HashSet<string> idHash = null;
        if (!string.IsNullOrEmpty(operand))
        {
            // Matching is exact against comma-separated ids, with no trimming, so "a, b" looks up
            // " b".
            idHash = new HashSet<string>(operand.Split(new char[] { ',' }));
        }
        foreach(DALPetItem item in DALPetItem.AllList())
        {
            if(null==idHash || idHash.Contains(item.ItemId))
            log += item.ToString() + "\n";
        }
        return log;
    }

    public static string BuyItem(string cmd, string operand)
    {
        string log = "<" + cmd + "> [" + operand + "]\n";
        // An id that is not found returns a message; otherwise the result of Buy is appended to
        // the log.
        DALPetItem item = DALPetItem.GetObjById(operand);
        if(item==null){
            return log +"not found item '" + operand + "'";
        }
        return log + item.Buy();
    }

    public static string EatItem(string cmd, string operand)
    {
        string log = "<" + cmd + "> [" + operand + "]\n";
        DALPetItem item = DALPetItem.GetObjById(operand);
        if (item == null)
        {
            return log + "not found item '" + operand + "'";
        }
        return log + item.Eat();
    }

    public static string ActiveItem(string cmd, string operand)
    {
        string log = "<" + cmd + "> [" + operand + "]\n";
        DALPetItem item = DALPetItem.GetObjById(operand);
        if (item == null)
        {
            return log + "not found item '" + operand + "'";
        }
        return log + item.Active();
    }

    public static string Pet(string cmd, string operand)
    {
        string log = ("<" + cmd + "> [" + operand + "]\n");
        // Concatenates the info, experience and status dumps, separated by blank lines.
        log += DALPetInfo.GetString() + "\n\n" + DALPetExp.GetString() + "\n\n" + DALPetStatus.GetString();
        return log;
    }

    public static string DASM(string cmd, string operand)
    {
        string log = ("<" + cmd + "> [" + operand + "]\n");
        log += DALPetStatus.GetString();
        float min = 1.0f;
        // TryParse writes 0 on failure, so an empty or non-numeric operand applies 0 minutes, not
        // 1.
        float.TryParse(operand, out min);
        log += "\nDecreaseAllStatusByMinutes " + min + "\n\n";
        DALPetStatus.UpdateStatusByMinutes(min, false, "S_sleep");
        log += DALPetStatus.GetString();
        return log;
    }

    public static string USED(string cmd, string operand)
    {
        string log = ("<" + cmd + "> [" + operand + "]\n");
        log += DALPetStatus.GetString();
        // The operand is a JSON object of names to numbers, applied through
        // UpdateStatusByEffectDict; the status is logged before and after.
        Dictionary<string, double> effectDict = JsonMapper.ToObject<Dictionary<string, double>>(operand);
        if(effectDict==null){
            log += ("\ndict is null");
        }else{
            log += ("\nUpdateStatusByEffectDict " + operand + "\n\n");
            DALPetStatus.UpdateStatusByEffectDict(effectDict);
            log += DALPetStatus.GetString();
        }
        return log;
    }

    public static string LoadLevel(string cmd, string operand)
    {
        string log = ("<" + cmd + "> [" + operand + "]\n");
        try
        {
            int level = 0;
            // An empty operand reloads the active scene. A non-numeric operand parses as 0 and
            // loads build index 0. Exception messages are appended to the log.
            if (string.IsNullOrEmpty(operand))
            {
                level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
            }
            else
            {
                int.TryParse(operand, out level);
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(level);
        }
        catch (Exception ex)
        {
            log += ex.Message;
        }
        return log;
    }
}
