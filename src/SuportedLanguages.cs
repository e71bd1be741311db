/*
 * The languages of the text table, one per column of LanguageXMLColumns, in the order
 * LanguageChecker steps through them (0 to 13).
 */
public enum SuportedLanguages {
	EN,	//english
	FR,	//french
	ES,	//spanish
	DE,	//german
	IT,	//italian
	RU,	//russian
	JA,	//japanese
	KO,	//korean
	ZH,	//chinese
	SV,	//swedish
	TH,	//thai
	PL,	//polish
	PT,	//portuguese
	AR	//arabic
}
