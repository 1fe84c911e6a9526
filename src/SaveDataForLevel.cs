/*
 * Keeps one level's stars, score and hint values, each XOR-masked with a random per-instance key,
 * and saves or loads them either through a FileDataSave or, when that is null, through
 * PlayerPrefs. The masked values are joined with "|" under a hashed key, and the mask key is
 * stored under the hashed key of the same string plus "key". Get returns null when nothing is
 * stored, and otherwise loads both the mask and the values.
 */
using UnityEngine;

public class SaveDataForLevel {

    int _zK;
    string levelData = string.Empty;
    string divider = "|";
    FileDataSave fileData;
    int _stars;


    int _score;


    int _showHint;

	public SaveDataForLevel(FileDataSave fileDataSave) {
        fileData = fileDataSave;
        // The upper bound is exclusive for the int overload, so the key ranges from 0 to 99999998.
        _zK = Random.Range(0,99999999);
        _stars = 0 ^ _zK;
        _score = 0 ^ _zK;
        _showHint = 0 ^ _zK;
		
	}

	public int Stars {
        get {
            // Unmasks on read. For example, with key 5 a stored value of 6 reads as 3, because 6 ^
            // 5 = 3.
            return _stars ^ _zK;
        }
        set {
            _stars = value ^ _zK;
        }
    }

    public int Score {
        get {
            return _score ^ _zK;
        }
        set {
            _score = value ^ _zK;
        }
    }

    public int Hint {
        get {
            return _showHint ^ _zK;
        }
        set {
            _showHint = value ^ _zK;
        }
    }


	void BuildString() {
        // The masked values are written as they are, so the saved text is unreadable without the
        // saved key.
        levelData = _stars + divider + _score + divider + _showHint;
    }

    void ParseData() {
        var dataTokens = levelData.Split(divider[0]);
        _stars = int.Parse(dataTokens[0]);
        _score = int.Parse(dataTokens[1]);
        // Older two-field data gets a hint of 0, masked with the current key.
        if (dataTokens.Length > 2) {
            _showHint = int.Parse(dataTokens[2]);
        }
        else {
            _showHint = 0 ^ _zK;
        }
    }

public void Save(string prefStr) {
        BuildString();
        if (fileData != null) {
            fileData.SetString(GRHash.GetHash(prefStr), levelData);
            fileData.SetInt(GRHash.GetHash(prefStr + "key"), _zK);
        }
        else {           
            PlayerPrefs.SetString(GRHash.GetHash(prefStr), levelData);
            PlayerPrefs.SetInt(GRHash.GetHash(prefStr + "key"), _zK);
        }
    }

    void Recover(string prefStr) {
        if (fileData != null) {
            levelData = fileData.GetString(GRHash.GetHash(prefStr));
            _zK = fileData.GetInt(GRHash.GetHash(prefStr + "key"));
        }
        else {
            levelData = PlayerPrefs.GetString(GRHash.GetHash(prefStr));
            // The loaded key replaces the constructor's random one and must match the masked
            // values that ParseData reads next.
            _zK = PlayerPrefs.GetInt(GRHash.GetHash(prefStr + "key"));
        }
		ParseData();
	}

	public static SaveDataForLevel Get(FileDataSave fileDataSave, string prefStr) {
        if (fileDataSave != null) {
            if (fileDataSave.HasKey(GRHash.GetHash(prefStr))) {
                var save = new SaveDataForLevel(fileDataSave);
                save.Recover(prefStr);
                return save;
            }
            else {
                return null;
            }
        }
        else {
            if (PlayerPrefs.HasKey(GRHash.GetHash(prefStr))) {
                var save = new SaveDataForLevel(null);
                save.Recover(prefStr);
                return save;
            }
            else {
                return null;
            }
        }
    }
}
