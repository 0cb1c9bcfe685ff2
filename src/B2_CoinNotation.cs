using UnityEngine;

/// <summary>
/// Holds an unsigned whole number as a decimal digit string, so values beyond long range can be
/// added and formatted.
/// </summary>
public class B2_CoinNotation
{
	string strConvertValue;


	string strOriValue = "0";

	public B2_CoinNotation()
	{
	}
	public B2_CoinNotation(string _strOri)
	{
		strOriValue = _strOri;
	}


	public string StrOriValue
	{
		get{
			return strOriValue;
		}
		set{
			strOriValue = value;
		}
	}
	public string StrConvertValue
	{
		get{
			return strConvertValue;
		}
		set{
			strConvertValue = value;
		}
	}

	/// <summary>
	/// Gives a new object with only the sum set; StrConvertValue stays null.
	/// </summary>
	public static B2_CoinNotation operator+(B2_CoinNotation _c1 ,B2_CoinNotation _c2 )
	{
		B2_CoinNotation newValue = new B2_CoinNotation();

		newValue.strOriValue = PlusNumString(_c1.strOriValue, _c2.strOriValue);
		return newValue;
	}
	/// <summary>
	/// Reverses the string so index 0 is the ones digit.
	/// </summary>
	public static string stringConvert(string _str)
	{
		char[] newCharStr = new char[_str.Length];

		for(int i = 0; i < _str.Length ; i++)
		{
			newCharStr[i] = _str[(_str.Length-1) - i];
		}

		return new string(newCharStr);
	}

	/// <summary>
	/// Works on reversed strings and borrows with currentCount -1; a negative result is returned
	/// with a leading '-'.
	/// </summary>
	public static string MinusNumString(string _str1 , string _str2)
	{
		string str1 = stringConvert(_str1);
		string str2 = stringConvert(_str2);


		
		string strMax = str1.Length <= str2.Length ? str2 : str1;
		
		
		//새로 들어갈 캐릭터열의 길이는 더 긴 길이
		char[] addStr = new char[strMax.Length];
		
		//첫번째 string 수, 두번째 string 숫자
		int intFirstNum;
		int intSecondNum;
		
		//자리 올림입니당
		int currentCount = 0;
		int result =0;
		
		
		//결과값이 마이너스 일떄 플래그
		bool result_Sign = false;
		
		
		
		
		//첫번째 String이 더 클때(더 자릿수가 클때)
		if(str1.Length > str2.Length)
		{
			for(int i = 0 ; i < addStr.Length ; i++)
			{
				intFirstNum = 0;
				intSecondNum = 0;
				
				
				
				//첫번째 string의 length을 벗어나지않으면
				if(str1.Length > i)
				{
					//char to Int 변경
					char change1 = str1[i];
					int.TryParse(change1.ToString(),out intFirstNum);
				}
				
				//두번째 string의 length을 벗어나지않으면
				if(str2.Length > i)
				{
					//char to Int 변경
					char change2 = str2[i];
					int.TryParse(change2.ToString(),out intSecondNum);
				}
				
				//첫째자리 부터 더함
				intFirstNum += currentCount; 

				result = intFirstNum - intSecondNum;

				if(result < 0)
				{
					currentCount = -1;
					result = 10 - intSecondNum + intFirstNum;
				}
				else
				{
					currentCount = 0;
				}
								
				
				//그다음 위치는 0도 가능
				if(i == addStr.Length -1)
				{
					if(result == 0)
					{
						break;
					}
				}
				
				//int to Char로 변경하여 저장
				char.TryParse(result.ToString(),out addStr[i]);				
			}
			
		}
		//같은 자릿수일때
		else if (str1.Length == str2.Length)
		{
			
			string subEarlier;
			string subLater;
			
			
			subEarlier = str1;
			subLater= str2;
			
			
			//큰 자리수를 판단함
			for(int i = addStr.Length-1 ; i >=0; i--)
			{
				intFirstNum = 0;
				intSecondNum = 0;
				
				char currentChar = str1[i];
				int.TryParse(currentChar.ToString() , out intFirstNum);
				
				currentChar = str2[i];
				int.TryParse(currentChar.ToString() , out intSecondNum);
				
				
				//첫차4리가 더 클 경우
				if(intFirstNum > intSecondNum)
				{
					subEarlier = str1;
					subLater= str2;
					break;
				}
				//두번째 자리가 더 클 경우
				else if(intFirstNum < intSecondNum)
				{
					
					subEarlier = str2;
					subLater= str1;
					result_Sign = true;
					break;
				}
				
			}
			
			
			for(int i = 0 ; i < addStr.Length ; i++)
			{
				intFirstNum = 0;
				intSecondNum = 0;
				
				
				
				//첫번째 string의 length을 벗어나지않으면
				if(subEarlier.Length > i)
				{
					//char to Int 변경
					char change1 = subEarlier[i];
					int.TryParse(change1.ToString(),out intFirstNum);
				}
				
				//두번째 string의 length을 벗어나지않으면
				if(subLater.Length > i)
				{
					//char to Int 변경
					char change2 = subLater[i];
					int.TryParse(change2.ToString(),out intSecondNum);
				}
				
				//첫째자리 부터 더함
				intFirstNum += currentCount; 
				result = intFirstNum - intSecondNum;
				
				if(result < 0)
				{
					currentCount = -1;
					result = 10 - intSecondNum + intFirstNum;
				}
				else
				{
					currentCount = 0;
				}		
				
				
				//그다음 위치는 0도 가능
				if(i == addStr.Length -1)
				{
					if(result == 0)
					{
						break;
					}
				}
				
				//int to Char로 변경하여 저장
				char.TryParse(result.ToString(),out addStr[i]);				
			}
			
		}
		//두번째 string 자리수가 더 큰경우
		else
		{
			result_Sign = true;
			
			for(int i = 0 ; i < addStr.Length ; i++)
			{
				intFirstNum = 0;
				intSecondNum = 0;
				
				//첫번째 string의 length을 벗어나지않으면
				if(str1.Length > i)
				{
					//char to Int 변경
					char change1 = str1[i];
					int.TryParse(change1.ToString(),out intFirstNum);
				}
				
				//두번째 string의 length을 벗어나지않으면
				if(str2.Length > i)
				{
					//char to Int 변경
					char change2 = str2[i];
					int.TryParse(change2.ToString(),out intSecondNum);
				}
				
				//첫째자리 부터 더함
				result =intSecondNum+currentCount - intFirstNum;
				
				if(result < 0)
				{
					currentCount = -1;
					result += 10;
				}
				else
				{
					currentCount = 0;
				}	
				
				
				//그다음 위치는 0도 가능
				if(i == addStr.Length -1)
				{
					if(result == 0)
					{
						break;
					}
				}
				
				//int to Char로 변경하여 저장
				char.TryParse(result.ToString(),out addStr[i]);
			}
		}
		
		
		// Strips leading zeros and unfilled slots from the top end; an all-zero result becomes
		// "0".
		while(addStr[addStr.Length -1].Equals('\0') || addStr[addStr.Length -1].Equals('0') )
		{
			if(addStr.Length == 1)
			{
				addStr = new char[1];
				addStr[0] = '0';
				break;
			}
			else
			{
				char[] curStr = new char[addStr.Length -1];
				for(int i = 0; i < curStr.Length; i++)
				{
					curStr[i] = addStr[i];
				}
				addStr= curStr;
			}
		}
		

		//마이너스 판정시
		if(result_Sign)
		{
			char[] newChar = new char[addStr.Length +1];
			
			for(int i = 0 ; i< addStr.Length ;i++)
			{
				newChar[i] = addStr[i];
			}
			newChar[addStr.Length] = '-';
			
			addStr = newChar;
		}
		
		
		return stringConvert(new string(addStr));
		
	}
	/// <summary>
	/// The result array has one extra slot for a final carry; e.g. "95" + "7" gives "102".
	/// </summary>
	public static string PlusNumString(string _str1 , string _str2)
	{
		string str1 = stringConvert(_str1);
		string str2 = stringConvert(_str2);

		string strMax = str1.Length <= str2.Length ? str2 : str1;
		
		
		//새로 들어갈 캐릭터열의 길이는 더 긴 길이 + 1
		char[] addStr = new char[strMax.Length+1];

		
		//첫번째 string 수, 두번째 string 숫자
		int intFirstNum;
		int intSecondNum;

		//자리 올림입니당
		int currentCount = 0;
		int result =0;

		for(int i = 0 ; i < addStr.Length ; i++)
		{
			intFirstNum = 0;
			intSecondNum = 0;



			//첫번째 string의 length을 벗어나지않으면
			if(str1.Length > i)
			{
				//char to Int 변경
				char change1 = str1[i];
				int.TryParse(change1.ToString(),out intFirstNum);
			}
			
			//두번째 string의 length을 벗어나지않으면
			if(str2.Length > i)
			{
				//char to Int 변경
				char change2 = str2[i];
				int.TryParse(change2.ToString(),out intSecondNum);
			}
			
			//첫째자리 부터 더함
			result = intFirstNum+intSecondNum+currentCount;

			if(result >= 10)
			{
				currentCount = 1;
				result -= 10;
			}
			else
			{
				currentCount = 0;
			}

			//그다음 위치는 0도 가능
			if(i == addStr.Length -1)
			{
				if(result == 0)
				{
					break;
				}
			}

			//int to Char로 변경하여 저장
			char.TryParse(result.ToString(),out addStr[i]);

		}
		
		// If no final carry was written, the last slot stays '\0' and is dropped.
		if(addStr[addStr.Length-1].Equals('\0'))
		{
			
			char[] newStr = new char[addStr.Length-1];
			for(int i = 0; i < newStr.Length ; i++)
			{
				newStr[i] = addStr[i];
			}
			
			addStr = newStr;
		}

		return stringConvert(new string(addStr));

	}

	public static string ConvetNotationChange(string _strOri)
	{
		if (_strOri == null || _strOri.Length == 0)
		{
			return "0";
		}

		string NewString;
		string strAddStage = string.Empty;


		//몇단계나 숫자가 올라가는지 결정

		int devideNum = (_strOri.Length-1) / gameConfig.rules_30Mod.notationCipher;
		int retNum = (_strOri.Length-1) % gameConfig.rules_30Mod.notationCipher;



		if(devideNum != 0)
		{
			int first = (devideNum-1) / gameConfig.rules_30Mod.notationCharCount;
			int second = (devideNum-1) % gameConfig.rules_30Mod.notationCharCount;

			if(first > gameConfig.rules_30Mod.notationCharCount)
			{
				first = gameConfig.rules_30Mod.notationCharCount;
				second = gameConfig.rules_30Mod.notationCharCount-1;

			}
			if(first != 0)
			{
				// Past one letter range, units become two letters, e.g. first 1 and second 0 give
				// "aa".
				strAddStage += (char)(('a')+(first-1)) + ((char)(('a')+second)).ToString();
			}
			else
			{
				strAddStage += ((char)(('a')+second)).ToString();
			}



			//(뒤에 단위 붙이기)
		}
		{  //앞자리 수 표시
			
			char addChar = _strOri[0];
			NewString = addChar.ToString();
			for(int sztmp = 0; sztmp < retNum ; sztmp++)
			{
				NewString += (_strOri[sztmp+1].ToString());
			}

			// Short strings of at most 4 digits are returned unchanged with no unit.
			if(_strOri.Length <= 4)
			{
				return _strOri;
			}


			if(devideNum > 0)
			{
				NewString += ".";
				// Adds notationDisplayToWhere decimals after the point; the input must have enough
				// digits or indexing throws.
				for(int sztmp = retNum; sztmp < retNum + gameConfig.rules_30Mod.notationDisplayToWhere ; sztmp++)
				{
					NewString += (_strOri[sztmp+1].ToString());
				}
			}
			
			return NewString + strAddStage;
		}

	}



}
