//----------------------------------------
// 조사 자동 선택 한글제어 클래스 
//----------------------------------------
namespace Cute
{
    using System;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Chooses Korean particles by whether the preceding syllable ends in a final consonant. Text
    /// marks each particle as @ followed by a, b, c or d. replaceJosi copies the text and swaps
    /// each such marker for the matching form, using getApart_Unicode to split the syllable before
    /// it. Access goes through Instance, which also creates the shared static builders that every
    /// call reuses.
    /// </summary>
    public class HungleManager
    {
        #region 전역변수 생성

        // 한글의 시작과 끝.
        private const char dHANGUL_START = '가';
        private const char dHANGUL_END = '힣';

        // 조합형 한글중에서 완성형 한글의 오프셋 기준값
        private const char dHANGUL_OFFSET = '가';

        // 조사 자동선택을 제어하는 코드들
        private const char dJOSI_TYPE_BASE = '@';
        private const char dJOSI_TYPE_01 = 'a';
        private const char dJOSI_TYPE_02 = 'b';
        private const char dJOSI_TYPE_03 = 'c';
        private const char dJOSI_TYPE_04 = 'd';

        // 유니코드 한글 참조 배열
        private const string strLibraryChosung = "ㄱㄲㄴㄷㄸㄹㅁㅂㅃㅅㅆㅇㅈㅉㅊㅋㅌㅍㅎ";
        private const string strLibraryJungsung = "ㅏㅐㅑㅒㅓㅔㅕㅖㅗㅘㅙㅚㅛㅜㅝㅞㅟㅠㅡㅢㅣ";
        /// <summary>
        /// Index 0 is a placeholder meaning no final consonant; this table has 28 entries and the
        /// vowel table 21, matching the Unicode syllable layout.
        /// </summary>
        private const string strLibraryJongsung = "0ㄱㄲㄳㄴㄵㄶㄷㄹㄺㄻㄼㄽㄾㄿㅀㅁㅂㅄㅅㅆㅇㅈㅊㅋㅌㅍㅎ";

        // string 변수
        private static StringBuilder szChosung;
        private static StringBuilder szJungsung;
        private static StringBuilder szJongsung;
        private static HungleManager _instance;

        #endregion 전역변수 생성

        private HungleManager() { }
        private static StringBuilder strBuilder = null;

        /// <summary>
        /// The builders are created together with the instance, so replaceJosi, reachable only
        /// through Instance, always finds them ready.
        /// </summary>
        public static HungleManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HungleManager();
                    strBuilder = new StringBuilder();

                    szChosung = new StringBuilder();
                    szJungsung = new StringBuilder();
                    szJongsung = new StringBuilder();
                }
                return _instance;
            }
        }
        #region 조사 대체
        /*
         * 조사 처리
         *  @a : 가, 이
         *  @b : 는, 은
         *  @c : 를, 을
         *  @d : 와, 과
         */
        public string replaceJosi(string _lpszStr)
        {

            // 방어코드
            if (_lpszStr.Length <= 0)
            {
                return _lpszStr;
            }
            // Length is cleared before Capacity is set, since setting Capacity below the current
            // length throws; longer input still works because the builder grows past 512.
            strBuilder.Length = 0;
            // 성능상의 반복 금지를 위해 미리 필요한 메모리를 확보한다.
            // 512는 처리할 문자열이 최대 512라는 의미.
            strBuilder.Capacity = 512;

            // 문자열 한글자 한글자 검색.
            int nTotalLength = _lpszStr.Length;

            for (int step = 0; step < nTotalLength; step++)
            {
                // A marker needs a character before it and a code letter after it. An @ at the
                // end, at the start, or followed by anything but a to d is copied as is, and the
                // next character is then processed normally.
                if (_lpszStr[step] != dJOSI_TYPE_BASE)
                {
                    strBuilder.Append(_lpszStr[step]);
                    continue;
                }

                // 조사의 해석
                if (step + 1 == nTotalLength)
                {
                    strBuilder.Append(_lpszStr[step]);
                    continue;
                }

                if (step == 0)
                {
                    strBuilder.Append(_lpszStr[step]);
                    continue;
                }

                if (_lpszStr[step + 1] != dJOSI_TYPE_01 &&
                    _lpszStr[step + 1] != dJOSI_TYPE_02 &&
                    _lpszStr[step + 1] != dJOSI_TYPE_03 &&
                    _lpszStr[step + 1] != dJOSI_TYPE_04)
                {
                    strBuilder.Append(_lpszStr[step]);
                    continue;
                }


                //  종성이 있으면 '이' 없으면 '가'
                getApart_Unicode(_lpszStr[step - 1].ToString());

                // Only the character just before @ decides the form; e.g. 책@b becomes 책은 because 책
                // ends in ㄱ, while 사과@c becomes 사과를. A preceding digit or Latin letter leaves
                // szJongsung empty, so 3@a gives 3가.
                if (_lpszStr[step + 1] == dJOSI_TYPE_01)        // '가'
                {
                    if (szJongsung.Length > 0)
                    {
                        strBuilder.Append("이");
                    }
                    else
                    {
                        strBuilder.Append("가");
                    }
                }
                else if (_lpszStr[step + 1] == dJOSI_TYPE_02)   // '는'
                {
                    if (szJongsung.Length > 0)
                    {
                        strBuilder.Append("은");
                    }
                    else
                    {
                        strBuilder.Append("는");
                    }
                }
                else if (_lpszStr[step + 1] == dJOSI_TYPE_03)   // '를'
                {
                    if (szJongsung.Length > 0)
                    {
                        strBuilder.Append("을");
                    }
                    else
                    {
                        strBuilder.Append("를");
                    }
                }
                else if (_lpszStr[step + 1] == dJOSI_TYPE_04)   // '와'
                {
                    if (szJongsung.Length > 0)
                    {
                        strBuilder.Append("과");
                    }
                    else
                    {
                        strBuilder.Append("와");
                    }
                }
                // Skips the code letter so it is not copied after the particle.
                step++;
            }
            return strBuilder.ToString();
        }
        #endregion 조사 대체
        #region 조합 및 분리
        /// <summary>
        /// Splits one syllable into its initial, vowel and final letters, each left in its own
        /// builder; anything outside 가 to 힣 leaves all three empty. Only the first character of the
        /// argument is examined.
        /// </summary>
        private void getApart_Unicode(string _lpszStr)
        {
            szChosung.Length = 0;
            szChosung.Capacity = 512;

            szJungsung.Length = 0;
            szJungsung.Capacity = 512;

            szJongsung.Length = 0;
            szJongsung.Capacity = 512;

            // Convert.ToInt32 on a char gives its UTF-16 code, e.g. 함 is 54632.
            int lHangul = Convert.ToInt32(_lpszStr[0]);

            //주어진 Char 문자가 완성형 한글음절 영역인 "가"(가마솥 '가' : 44032) ~ "힣"(힣'ㅎ' : 55203) 사이에 들어 있으면 음소 분리.

            if (lHangul >= 44032 && lHangul <= 55203)
            {
                //분리된 초성,중성,종성을 Append 해주려면 초성, 중성 ,종성 의 문자열 길이값을 파악해야 한다.
                //일단은 현재 초성, 중성, 종성 문자열의 길이를 1씩 고정값 필드로 관리. (char.Length)

                int nJungLen = strLibraryJungsung.Length;
                int nJongLen = strLibraryJongsung.Length;

                //	-----------------------------------------------
                //	                     -= 알고리즘 =-	
                //	-----------------------------------------------
                //	lHangul 가 "함" 자라 가정 :  함(~ 그 함, x56014) - 0xAC00(44032) = 0x4C14
                //	
                //	"함"의 초성을 분리하려면?? => 초성 index : lIndex / (nJungLen * nJongLen)
                //	"함"의 중성을 분리하려면?? => 초성 index : (lIndex % (nJungLen * nJongLen)) / nJongLen
                //	"함"의 종성을 분리하려면?? => 초성 index : (lIndex % (nJungLen * nJongLen)) % nJongLen


                int lIndex = lHangul - 44032;

                // With 21 vowels and 28 finals, each initial covers 588 syllables. For 함, 54632 -
                // 44032 = 10600, so 10600 / 588 = 18 (ㅎ) with 16 left over, 16 / 28 = 0 (ㅏ) and 16
                // % 28 = 16 (ㅁ).
                int nChosung = lIndex / (nJungLen * nJongLen);
                int nJungsung = (lIndex % (nJungLen * nJongLen)) / nJongLen;
                int nJongsung = (lIndex % (nJungLen * nJongLen)) % nJongLen;


                //이쯤해서 화끈하게 초성,중성,종성을 StringBulider 객체로 모두 Append 해줘야한다. 한글문자 하나만 있는게 아니라서 그건 안된다.
                szChosung.Append(strLibraryChosung[nChosung].ToString());
                szJungsung.Append(strLibraryJungsung[nJungsung].ToString());
                szJongsung.Append(strLibraryJongsung[nJongsung].ToString());

                // Final index 0 appends the placeholder 0, so the final builder is emptied again;
                // replaceJosi then reads an empty szJongsung as no final consonant.
                if (szJongsung.ToString().Equals(strLibraryJongsung[0].ToString()))
                {


                    szJongsung.Length = 0;

                    szJongsung.Capacity = 512;

                }

            }
        }
        #endregion 조합 및 분리
    }
}
