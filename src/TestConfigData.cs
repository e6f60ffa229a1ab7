/*
 * A config record holding an id, texts, four damage values, a cool time and a fail tip.
 * getFilePath gives the base type its fixed name.
 */
using UnityEngine;


public class TestConfigData : GameConfigDataBase
{
    public   string id;
    public   string Name;
    public   string Description;
    public   int Damage1;
    public   int Damage2;
    public   int Damage3;
    public   int Damage4;
    public   int CoolTime;
    public   string FailTip;

    protected override string getFilePath()
    {
        return "TestConfigData";
    }
}
