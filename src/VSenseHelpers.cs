using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// VSense data that represents each item in operator list.
    /// </summary>
    public class VSenseData
    {
        /// <summary>
        /// Gets or sets name associated with VSense data.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets description associated with VSense data. This is typically a method in Scripting
        /// or a channel name.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets glyph associated with each type of VSense data (i.e. method or other type)
        /// </summary>
        public BitmapImage Glyph { get; set; }

        /// <summary>
        /// Gets or sets identifier associted with type of VSense operator.
        /// </summary>
        public Op Identifier { get; set; }

        /// <summary>
        /// Gets or sets parameter list.
        /// </summary>
        public List<ParameterData> Parameters { get; set; }

        /// <summary>
        /// Gets or sets return values.
        /// </summary>
        public Data.DataValue[] ReturnValue { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public VSenseData()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Represents type of operator</param>
        /// <param name="name">Name of the operator</param>
        /// <param name="description">Description/Details of hte operator</param>
        public VSenseData(Op identifier, string name, string description)
            : this(identifier, name, description, null, null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Represents type of operator</param>
        /// <param name="name">Name of the operator</param>
        /// <param name="description">Description/Details of hte operator</param>
        /// <param name="parameters">List of parameters that this method accepts</param>
        /// <param name="returnValue">Return type of this method/variable</param>
        public VSenseData(Op identifier, string name, string description, List<ParameterData> parameters, Data.DataValue[] returnValue)
            : this(identifier, name, description, null, parameters, returnValue)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">Represents the type of operator</param>
        /// <param name="name">Name of the operator</param>
        /// <param name="description">Description/Details of the operator</param>
        /// <param name="glyph">Glyph for the user given operator</param>
        /// <param name="parameters">List of parameters that this method accepts</param>
        /// <param name="returnValue">Return type of this method/variable</param>
        public VSenseData(Op identifier, string name, string description, BitmapImage glyph, List<ParameterData> parameters, Data.DataValue[] returnValue)
        {
            // Every overload ends here. The shorter ones pass null for the glyph, parameters and
            // return value.
            Parameters = parameters;
            Name = name;
            Description = description;

            // Without a given glyph, a default is picked by operator kind. Kinds not listed below
            // leave Glyph null and the row shows no image.
            if (glyph == null)
            {
                switch (identifier)
                {
                    case Op.Method:
                        glyph = new BitmapImage(UIUtilities.Uri_Glyph_Method);
                        break;
                    case Op.LocalVariable:
                        glyph = new BitmapImage(UIUtilities.Uri_Glyph_LocalVariable);
                        break;
                    case Op.ChannelReference:
                        glyph = new BitmapImage(UIUtilities.Uri_Glyph_ChannelReference);
                        break;
                    case Op.InputVariable:
                        glyph = new BitmapImage(UIUtilities.Uri_Glyph_InputVariable);
                        break;
                    case Op.ReturnVariable:
                        glyph = new BitmapImage(UIUtilities.Uri_Glyph_ReturnVariable);
                        break;
                }
            }

            // Assigned after the switch so that a glyph passed in is kept unchanged.
            Glyph = glyph;
            Identifier = identifier;
            ReturnValue = returnValue;
        }
    }

    /// <summary>
    /// VSense relevant data that represents paramater list in VSense method.
    /// </summary>
    public class ParameterData
    {
        /// <summary>
        /// Gets or sets parameter name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets description that could be about return type and parameter index.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets array of return types.
        /// </summary>
        public Data.DataValue[] ParameterDataTypes { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="description">Parameter description.</param>
        /// <param name="dataTypes">Data type of the parameter.</param>
        public ParameterData(string name, string description, Data.DataValue[] dataTypes)
        {
            Name = name;
            Description = description;
            ParameterDataTypes = dataTypes;
        }
    }

    /// <summary>
    /// Data structure that holds all the tokens.
    /// </summary>
    public class VSenseTokenData
    {
        /// <summary>
        /// Gets or sets list of expression-type pairs.
        /// </summary>
        public List<ExpressionTokenPair> Tokens { get; set; }

        /// <summary>
        /// Gets or sets test cursor position.
        /// </summary>
        public int CursorIndex { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public VSenseTokenData()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tokens">List of expression-type pairs</param>
        /// <param name="cursorIndex">Cursor index for AutoComple</param>
        public VSenseTokenData(List<ExpressionTokenPair> tokens, int cursorIndex)
        {
            // Tokens must cover the text in order with no gaps. VSense adds up their Expression
            // lengths to find character offsets.
            Tokens = tokens;
            // The caret position in the text. VSense inspects the character just before it, so 0
            // points at no token.
            CursorIndex = cursorIndex;
        }
    }

    /// <summary>
    /// Token for VSense.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Gets text of the token.
        /// </summary>
        public string Text { get; internal set; }

        /// <summary>
        /// Gets or sets token type.
        /// </summary>
        public TokenType TokenType { get; internal set; }

        /// <summary>
        /// Gets or sets method name belongs to.
        /// </summary>
        public string MethodName { get; internal set; }

        /// <summary>
        /// Gets curently active parameter index.
        /// </summary>
        public int ParameterIndex { get; internal set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Token()
        {
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="text">Vvense operator name</param>
        /// <param name="tokenType">Type of operator</param>
        /// <param name="methodName">Method name if the operator is parameter</param>
        /// <param name="parameterIndex">Parameter index if the operator is parameter</param>
        public Token(string text, TokenType tokenType, string methodName, int parameterIndex)
        {
            // ParameterIndex is meaningful only for a Parameter token. The single-text constructor
            // passes -1 with an empty method name.
            Text = text;
            TokenType = tokenType;
            MethodName = methodName;
            ParameterIndex = parameterIndex;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text"></param>
        public Token(string text)
            : this(text, TokenType.Unidentified, string.Empty, -1)
        {            
        }
    }

    /// <summary>
    /// Pair structure to hold tokens.
    /// </summary>
    public class ExpressionTokenPair
    {
        /// <summary>
        /// Gets or sets expression text.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets type text such as special variable (e.g. x), number, or label.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="expression">An individual expression in the string entity</param>
        /// <param name="type">Type assocated with the expression</param>
        public ExpressionTokenPair(string expression, string type)
        {
            // Kept as typed, whitespace included. Its length counts toward every later offset.
            Expression = expression;
            // Lowercased because VSense compares against lowercase type names such as "lparen" and
            // "comma". A null type throws here.
            Type = type.ToLower();
        }
    }
}
