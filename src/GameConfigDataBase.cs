/*
 * Base of the config records. Each record names the file it is read from.
 */
public abstract class GameConfigDataBase
{
    protected abstract string getFilePath();
}
