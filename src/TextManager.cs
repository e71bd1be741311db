/*
 * Static localisation helper. ReadXML loads the language table, and SetCurrentLanguage picks which
 * column the lookups read. GetText finds an entry by its string id and returns that column's text,
 * throwing NullReferenceException when the table is not loaded, the id is missing, or the text is
 * null. The other methods put a translation, or raw text, into a TextMesh or BitmapFontLabel. They
 * choose a font by whether the language is EN, scale the size, and wrap lines by measuring
 * rendered width word by word, or character by character for JA and ZH. The collider-fitting
 * variants repeat shrink-and-rewrap passes, at most 100 of them.
 */
using UnityEngine;

public class TextManager{	

	/// <summary>
	/// Decides which column GetText reads. It is also cast to int as an index into
	/// languageSizeAdjustment, so its numeric value must stay below that array's 14 entries.
	/// </summary>
	public static SuportedLanguages currentLanguage;
    /// <summary>
    /// Set only by ReadXML. Every lookup first tests it for truth and throws when it is not set.
    /// </summary>
    static LanguageXMLManager languages;
	
	public TextManager(){}

    /// <summary>
    /// Multiplier for TextMesh.characterSize, indexed by (int)currentLanguage. With every entry at
    /// 1, sizes pass through unchanged.
    /// </summary>
    static float[] languageSizeAdjustment = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	
	/// <summary>
	/// CheckXML, called after loading, has an empty body.
	/// </summary>
	public static void ReadXML(string xmlName = "GameTextXML"){
		languages = LanguageXMLManager.Load(xmlName);
        CheckXML();
	}

	/// <summary>
	/// Assigns the enum member whose name matches currentLang. A numeric value with no named member
	/// stringifies as a number, matches nothing, and leaves currentLanguage unchanged.
	/// </summary>
	public static void SetCurrentLanguage(SuportedLanguages currentLang)
	{
        var languageValues = System.Enum.GetValues(typeof(SuportedLanguages));
        foreach (SuportedLanguages lang in languageValues)
        {
            if (lang.ToString() == currentLang.ToString())
            {
                currentLanguage = lang;
                break;
            }
        }
    }


    static void CheckXML(){
    }
  


    
	/// <summary>
	/// Linear scan where the first entry whose StringID equals the enum's name wins. The nine ifs
	/// copy the column for the current language.
	/// </summary>
	public static string GetText(TextIds stringId){
		string translation = string.Empty;
		if(languages){
			for(int counter = 0; counter < languages.SavedItems.Count; counter++){			
				if(languages.SavedItems[counter].StringID == stringId.ToString()){
					if(currentLanguage == SuportedLanguages.DE)
						translation = languages.SavedItems[counter].DE;				
					if(currentLanguage == SuportedLanguages.EN)
						translation = languages.SavedItems[counter].EN;
					if(currentLanguage == SuportedLanguages.ES)
						translation = languages.SavedItems[counter].ES;
					if(currentLanguage == SuportedLanguages.FR)
						translation = languages.SavedItems[counter].FR;
					if(currentLanguage == SuportedLanguages.IT)
						translation = languages.SavedItems[counter].IT;
					if(currentLanguage == SuportedLanguages.JA)
						translation = languages.SavedItems[counter].JA;
					if(currentLanguage == SuportedLanguages.KO)
						translation = languages.SavedItems[counter].KO;
					if(currentLanguage == SuportedLanguages.RU)
						translation = languages.SavedItems[counter].RU;
					if(currentLanguage == SuportedLanguages.ZH)
						translation = languages.SavedItems[counter].ZH;
					// If currentLanguage is none of the nine tested values, translation is still
					// string.Empty, which is not null, so an empty string is returned instead of
					// an exception.
					if(translation != null)		
						return translation;
					else
						throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage);
              
				}
			}
			// Reached only when no entry had a matching id.
			throw new System.NullReferenceException(stringId + " was not found in xml");

		}else{
			throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");	
		}
	}

    /// <summary>
    /// Same lookup keyed by a raw string. Callers build keys such as a sprite name plus "_id".
    /// </summary>
    public static string GetText(string stringId)
    {
        string translation = string.Empty;
        if (languages)
        {
            for (int counter = 0; counter < languages.SavedItems.Count; counter++)
            {
                if (languages.SavedItems[counter].StringID == stringId)
                {
                    if (currentLanguage == SuportedLanguages.DE)
                        translation = languages.SavedItems[counter].DE;
                    if (currentLanguage == SuportedLanguages.EN)
                        translation = languages.SavedItems[counter].EN;
                    if (currentLanguage == SuportedLanguages.ES)
                        translation = languages.SavedItems[counter].ES;
                    if (currentLanguage == SuportedLanguages.FR)
                        translation = languages.SavedItems[counter].FR;
                    if (currentLanguage == SuportedLanguages.IT)
                        translation = languages.SavedItems[counter].IT;
                    if (currentLanguage == SuportedLanguages.JA)
                        translation = languages.SavedItems[counter].JA;
                    if (currentLanguage == SuportedLanguages.KO)
                        translation = languages.SavedItems[counter].KO;
                    if (currentLanguage == SuportedLanguages.RU)
                        translation = languages.SavedItems[counter].RU;
                    if (currentLanguage == SuportedLanguages.ZH)
                        translation = languages.SavedItems[counter].ZH;
                    if (translation != null)
                        return translation;
                    else
                        throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage);

                }
            }
            throw new System.NullReferenceException(stringId + " was not found in xml");

        }
        else
        {
            throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");
        }
    }

    /// <summary>
    /// Scans for the id and then calls GetText, which scans again and throws on failure itself. The
    /// found text goes into mesh.text without any wrapping or size change.
    /// </summary>
    public static void GetTextWithoutFormating(TextIds stringId, TextMesh mesh)
    {
        if (languages)
        {
            for (int counter = 0; counter < languages.SavedItems.Count; counter++)
            {
                if (languages.SavedItems[counter].StringID == stringId.ToString())
                {

                    string translation = GetText(stringId);
                    if (translation != null)
                    {
                        mesh.text = translation;
                        return;
                    } 

                    else
                        throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage);

                }
            }
            throw new System.NullReferenceException(stringId + " was not found in xml");

        }
        else
        {
            throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");
        }
    }

    /// <summary>
    /// Same as the TextMesh overload, but the label is rebuilt with RecreateText using "Default" so
    /// the new text is laid out.
    /// </summary>
    public static void GetTextWithoutFormating(TextIds stringId, BitmapFontLabel mesh)
    {
        if (languages)
        {
            for (int counter = 0; counter < languages.SavedItems.Count; counter++)
            {
                if (languages.SavedItems[counter].StringID == stringId.ToString())
                {

                    string translation = GetText(stringId);
                    if (translation != null)
                    {
                        mesh.text = translation;
                        mesh.RecreateText(mesh.text, "Default");
                         return;
                    }

                    else
                        throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage);

                }
            }
            throw new System.NullReferenceException(stringId + " was not found in xml");

        }
        else
        {
            throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");
        }
    }

    /// <summary>
    /// Greedy wrapping. temporaryWord holds the current line, and each word is appended and
    /// measured. If the line becomes wider than width, that word starts a new line with "\n" and
    /// becomes the new current line. Example: words "a bb ccc" where "a bb " fits but "a bb ccc "
    /// does not give "a bb \nccc ". Every word keeps a trailing space, and a word too wide on its
    /// own still sits alone on its line.
    /// </summary>
    public static void GetTextToMatchWidth(TextIds stringId, TextMesh mesh, float width)
    {
        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = GetText(stringId);
        string[] words = translation.Split(' ');
        for (int counter = 0; counter < words.Length; counter++)
        {
            temporaryWord += words[counter] + " ";
            mesh.text = temporaryWord;
            // Renderer.bounds is a world-space box, so a rotated mesh would report a different
            // width. Rotation is zeroed for the measurement and restored at once.
            Vector3 tempRotation = mesh.transform.eulerAngles;
            mesh.transform.eulerAngles = Vector3.zero;
            float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
            mesh.transform.eulerAngles = tempRotation;
            if (tempWidth > width)
            {
                temporaryWord = words[counter] + " ";
                finalWord += "\n" + words[counter] + " ";
            }
            else
            {
                finalWord += words[counter] + " ";
            }
        }
        mesh.text = finalWord;
      
    }

    /// <summary>
    /// Same greedy wrap for a BitmapFontLabel. Each trial line is rebuilt and measured with
    /// GetTextBounds().x, and the label ends with the wrapped text.
    /// </summary>
    public static void GetTextToMatchWidth(TextIds stringId, BitmapFontLabel mesh, float width)
    {
        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = GetText(stringId);
        string[] words = translation.Split(' ');
        for (int counter = 0; counter < words.Length; counter++)
        {
            temporaryWord += words[counter] + " ";
            mesh.RecreateText(temporaryWord, "Default");
            float tempWidth = mesh.GetTextBounds().x;
            if (tempWidth > width)
            {
                temporaryWord = words[counter] + " ";
                finalWord += "\n" + words[counter] + " ";
            }
            else
            {
                finalWord += words[counter] + " ";
            }
        }
        mesh.RecreateText(finalWord, "Default");

    }

    /// <summary>
    /// Starts with the unwrapped translation. Each pass calls IsTextInsideMesh, which shrinks
    /// characterSize by 0.01 when the text overflows the collider, and then rewraps against the
    /// collider's width. So each rewrap uses the smaller size. The safety counter caps it at 100
    /// passes, a total reduction of at most 1.0. Without a collider the check returns true and no
    /// pass runs.
    /// </summary>
    public static void GetTextToMatchCollider(TextIds stringId, TextMesh mesh)
    {
        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = GetText(stringId);
        string[] words = translation.Split(' ');
        mesh.text = translation;
        int safety = 0;
        while (!IsTextInsideMesh(mesh) && safety < 100)
        {
            safety++;
            // These languages are wrapped per character because their text is not split by spaces.
            // Here a line break is inserted before the overflowing character, with no spaces
            // added.
            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                finalWord = string.Empty;
                temporaryWord = string.Empty;
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        // The overflowing character becomes the start of the next measured line.
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.text = finalWord;
            }

            else
            {
                // Both buffers are reset on every pass so each rewrap starts from the original
                // words rather than the previous wrapped output.
                temporaryWord = string.Empty;
                finalWord = string.Empty;
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.text = finalWord;
            }


        }


    }

    /// <summary>
    /// Same fit-to-collider loop for text passed in directly without a lookup, and it logs the pass
    /// count on every pass.
    /// </summary>
    public static void GetTextToMatchCollider(string text, TextMesh mesh)
    {
        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = text;
        string[] words = translation.Split(' ');
        mesh.text = translation;
        int safety = 0;
        while (!IsTextInsideMesh(mesh) && safety < 100)
        {
            safety++;
            Debug.Log(safety);
            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                finalWord = string.Empty;
                temporaryWord = string.Empty;
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.text = finalWord;
            }

            else
            {
                temporaryWord = string.Empty;
                finalWord = string.Empty;
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.text = finalWord;
            }


        }


    }

    /// <summary>
    /// bitmapFonts needs at least two entries: index 0 is used for EN and index 1 for every other
    /// language. Each pass, IsTextInsideMesh lowers Scale by 0.05, UpdateScale is called, and then
    /// the text is rewrapped against the collider's width.
    /// </summary>
    public static void GetTextToMatchCollider(TextIds stringId, BitmapFontLabel mesh, GameObject[] bitmapFonts)
    {

        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = GetText(stringId);
        // Logs the id and its translation on every call.
        Debug.Log("id: " +stringId +" "+ translation);
        string[] words = translation.Split(' ');
        if (currentLanguage == SuportedLanguages.EN)
        {

            mesh.Font = bitmapFonts[0];
        }
        else
        {
            mesh.Font = bitmapFonts[1];
        }
        

        mesh.RecreateText(translation, "Default");
        int safety = 0;
        while (!IsTextInsideMesh(mesh) && safety < 100)
        {
            safety++;
            mesh.UpdateScale();

            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                finalWord = string.Empty;
                temporaryWord = string.Empty;
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.RecreateText(temporaryWord, "Default");
                    float tempWidth = mesh.GetTextBounds().x;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.RecreateText(finalWord, "Default");
            }

            else
            {
                temporaryWord = string.Empty;
                finalWord = string.Empty;
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.RecreateText(temporaryWord, "Default");
                    float tempWidth = mesh.GetTextBounds().x;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.RecreateText(finalWord, "Default");
            }


        }


    }

    /// <summary>
    /// Same as the id-based BitmapFontLabel overload for raw text. mesh.text is set as well before
    /// the first rebuild.
    /// </summary>
    public static void GetTextToMatchCollider(string text, BitmapFontLabel mesh, GameObject[] bitmapFonts)
    {

        string finalWord = string.Empty;
        string temporaryWord = string.Empty;
        string translation = text;
        string[] words = translation.Split(' ');

        if (currentLanguage == SuportedLanguages.EN)
        {
            mesh.Font = bitmapFonts[0];
        }
        else
        {
            mesh.Font = bitmapFonts[1];
        }


        mesh.text = translation;
        mesh.RecreateText(translation, "Default");
        int safety = 0;
        while (!IsTextInsideMesh(mesh) && safety < 100)
        {
            safety++;
            mesh.UpdateScale();

            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                finalWord = string.Empty;
                temporaryWord = string.Empty;
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.RecreateText(temporaryWord, "Default");
                    float tempWidth = mesh.GetTextBounds().x;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.RecreateText(finalWord, "Default");
            }

            else
            {
                temporaryWord = string.Empty;
                finalWord = string.Empty;
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.RecreateText(temporaryWord, "Default");
                    float tempWidth = mesh.GetTextBounds().x;
                    if (tempWidth > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.RecreateText(finalWord, "Default");
            }


        }


    }


    /// <summary>
    /// Compares the text's width, then its height, with the collider's bounds. Any overflow lowers
    /// Scale by 0.05 as a side effect of the check. The floor is 0.05: below it Scale is clamped
    /// and true is returned so the caller's loop stops. Example: 0.08 becomes 0.03, which is
    /// clamped to 0.05 and returns true; 1.0 becomes 0.95 and returns false. No collider also
    /// returns true.
    /// </summary>
    static bool IsTextInsideMesh( BitmapFontLabel mesh)
    {

        if (mesh.gameObject.GetComponent<Collider>())
        {
            if (mesh.GetTextBounds().x > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
            {
                mesh.Scale -= 0.05f;
                if (mesh.Scale < 0.05f)
                {
                    mesh.Scale = 0.05f;
                    return true;
                }
                else
                    return false;

            }
            else
            {
                if (mesh.GetTextBounds().y > mesh.gameObject.GetComponent<Collider>().bounds.size.y)
                {
                    mesh.Scale -= 0.05f;
                    if (mesh.Scale < 0.05f)
                    {
                        mesh.Scale = 0.05f;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        else
            return true;
    }

    /// <summary>
    /// fontFamily needs two entries: index 0 for EN and index 1 otherwise. defaultMaterial also
    /// swaps the renderer's material to that font's. sizeOfText -1 keeps the current characterSize
    /// times the language multiplier, and any other value replaces it, e.g. 0.2 times 1 gives 0.2.
    /// A width of 0 skips wrapping and sets the plain translation.
    /// </summary>
    public static void GetTextWithFormatedMesh(TextIds stringId, TextMesh mesh, Font[] fontFamily, float sizeOfText = -1, float width = 0, bool defaultMaterial = true)
    {
        
        if (currentLanguage == SuportedLanguages.EN)
        {
            mesh.font = fontFamily[0];
            if (defaultMaterial)
            {
                mesh.gameObject.GetComponent<Renderer>().material = fontFamily[0].material;
            }
        }
        else
        {
            mesh.font = fontFamily[1];
            if (defaultMaterial)
            {
                mesh.gameObject.GetComponent<Renderer>().material = fontFamily[1].material;
            }
        }
            

         if (sizeOfText == -1)
         {
             mesh.characterSize = mesh.characterSize * languageSizeAdjustment[(int)currentLanguage];
         }
         else
         {
             mesh.characterSize = sizeOfText * languageSizeAdjustment[(int)currentLanguage];
         }

        // Wrapping here measures against the given width, not the collider. The collider is only
        // used afterwards for shrinking.
        if (width != 0)
        {
            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                string finalWord = string.Empty;
                string temporaryWord = string.Empty;
                string translation = GetText(stringId);
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > width)
                    {
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.text = finalWord;
            }

            else
            {
                string finalWord = string.Empty;
                string temporaryWord = string.Empty;
                string translation = GetText(stringId);
                string[] words = translation.Split(' ');
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > width)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.text = finalWord;
            }
        }
        else
	{
            mesh.text = GetText(stringId);
       }
       // Shrinks in 0.001 steps while the rendered width is larger than the collider's width,
       // stopping at 0.001. Example: from 0.1 this takes at most about 99 steps. Unlike the
       // wrapping loops, this measurement keeps the mesh's rotation.
       if (mesh.gameObject.GetComponent<Collider>())
       {
           while (mesh.characterSize > 0.001F && mesh.GetComponent<Renderer>().bounds.size.x > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
           {
               mesh.characterSize -= 0.001F;
           }

      }
        
    }

    
	
   
	/// <summary>
	/// On width or height overflow, lowers characterSize by 0.01 and returns false. There is no
	/// lower bound here, so only the caller's 100-pass limit ends the shrinking. Fitting text, or
	/// no collider, returns true.
	/// </summary>
	static bool IsTextInsideMesh(TextMesh mesh  )
	{
		
			if ( mesh.gameObject.GetComponent<Collider>() )
		{
			if (mesh.GetComponent<Renderer>().bounds.size.x > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
			{
				
				
					mesh.characterSize -= 0.01f;
					return false;
				
			}
			else
			{
				if (mesh.GetComponent<Renderer>().bounds.size.y > mesh.gameObject.GetComponent<Collider>().bounds.size.y)
				{
					mesh.characterSize -= 0.01f;
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		else
			return true;
	}

	  /// <summary>
	  /// Same flow as GetTextWithFormatedMesh, but with a single font for every language: both
	  /// branches assign it and always replace the renderer's material. Size scaling, optional
	  /// width wrapping and the final collider shrink then run unchanged.
	  /// </summary>
	  public static void GetTextWithFormatedMeshLanguageChecker(TextIds stringId, TextMesh mesh, Font fontFamily, float sizeOfText = -1, float width = 0)
    {
        if (currentLanguage == SuportedLanguages.EN)
        {
            mesh.font = fontFamily;
            mesh.gameObject.GetComponent<Renderer>().material = fontFamily.material;
        }
        else
        {
            mesh.font = fontFamily;
            mesh.gameObject.GetComponent<Renderer>().material = fontFamily.material;
        }

        
         if (sizeOfText == -1)
         {
             mesh.characterSize = mesh.characterSize * languageSizeAdjustment[(int)currentLanguage];
         }
         else
         {
             mesh.characterSize = sizeOfText * languageSizeAdjustment[(int)currentLanguage];
         }

        // A width of 0 means the full translation is set without line breaks.
        if (width != 0)
        {
            if (currentLanguage == SuportedLanguages.JA || currentLanguage == SuportedLanguages.ZH)
            {
                string finalWord = string.Empty;
                string temporaryWord = string.Empty;
                string translation = GetText(stringId);
                for (int counter = 0; counter < translation.Length; counter++)
                {

                    temporaryWord += translation[counter];
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > width)
                    {
                        temporaryWord = translation[counter] + string.Empty;
                        finalWord += "\n" + translation[counter];
                    }
                    else
                    {
                        finalWord += translation[counter] + string.Empty;
                    }
                }
                mesh.text = finalWord;
            }

            else
            {
                string finalWord = string.Empty;
                string temporaryWord = string.Empty;
                string translation = GetText(stringId);
                string[] words = translation.Split(' ');
                for (int counter = 0; counter < words.Length; counter++)
                {

                    temporaryWord += words[counter] + " ";
                    mesh.text = temporaryWord;
                    Vector3 tempRotation = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = Vector3.zero;
                    float tempWidth = mesh.GetComponent<Renderer>().bounds.size.x;
                    mesh.transform.eulerAngles = tempRotation;
                    if (tempWidth > width)
                    {
                        temporaryWord = words[counter] + " ";
                        finalWord += "\n" + words[counter] + " ";
                    }
                    else
                    {
                        finalWord += words[counter] + " ";
                    }
                }
                mesh.text = finalWord;
            }
        }
        else
	{
            mesh.text = GetText(stringId);
       }
       // Final shrink in 0.001 steps until the rendered width fits the collider or the size
       // reaches 0.001.
       if (mesh.gameObject.GetComponent<Collider>())
       {
           while (mesh.characterSize > 0.001F && mesh.GetComponent<Renderer>().bounds.size.x > mesh.gameObject.GetComponent<Collider>().bounds.size.x)
           {
               mesh.characterSize -= 0.001F;
           }

      }
        
    }
}
