/*
 * Builds CryptoAPI algorithm identifiers by packing three fields into one unsigned value: a class
 * in bits 13 to 15, a type in bits 9 to 12 and a sub-identifier in the low bits. CryptAlgClass,
 * CryptAlgType and CryptAlgSID hold already-shifted field values, and CryptAlg ORs one of each
 * into a full identifier. Every field sits in its own bit range, so the OR never carries from one
 * field into another and each part can be read back by masking.
 */
namespace Core.Utils
{
    /// <summary>
    /// hash密钥算法
    /// </summary>
    public enum CryptAlg : uint
    {
        /// <summary>
        /// The hash entries write the hash class as the literal 4 &lt;&lt; 13, which equals
        /// ALG_CLASS_HASH, and leave the type bits at zero. For example, CALG_MD5 is 32768 | 3 =
        /// 32771, or 0x8003.
        /// </summary>
        CALG_MD2 = ((4 << 13) | 1),
        CALG_MD4 = ((4 << 13) | 2),
        CALG_MD5 = ((4 << 13) | 3),
        CALG_SHA = ((4 << 13) | 4),
        /// <summary>
        /// CALG_SHA and CALG_SHA1 share the value 0x8004, so turning that value back into a name
        /// with Enum.ToString may give either one.
        /// </summary>
        CALG_SHA1 = ((4 << 13) | 4),
        CALG_MAC = ((4 << 13) | 5),
        /// <summary>
        /// Each composite entry casts its parts to uint because C# does not define | between
        /// members of different enum types. CALG_RSA_SIGN is 0x2000 | 0x400 | 0 = 0x2400.
        /// </summary>
        CALG_RSA_SIGN = ((uint)CryptAlgClass.ALG_CLASS_SIGNATURE | (uint)CryptAlgType.ALG_TYPE_RSA | (uint)CryptAlgSID.ALG_SID_RSA_ANY),
        CALG_DSS_SIGN = ((uint)CryptAlgClass.ALG_CLASS_SIGNATURE | (uint)CryptAlgType.ALG_TYPE_DSS | (uint)CryptAlgSID.ALG_SID_DSS_ANY),
        /// <summary>
        /// With type and sub-identifier both zero, this value is the signature class alone, 0x2000.
        /// </summary>
        CALG_NO_SIGN = ((uint)CryptAlgClass.ALG_CLASS_SIGNATURE | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_ANY),
        /// <summary>
        /// Uses the same RSA type and sub-identifier as CALG_RSA_SIGN and differs only in class,
        /// giving 0xA000 | 0x400 = 0xA400.
        /// </summary>
        CALG_RSA_KEYX = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_RSA | (uint)CryptAlgSID.ALG_SID_RSA_ANY),
        CALG_DES = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_DES),
        CALG_3DES_112 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_3DES_112),
        CALG_3DES = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_3DES),
        CALG_DESX = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_DESX),
        CALG_RC2 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_RC2),
        /// <summary>
        /// RC4 and SEAL take the stream type 0x800, so RC4 is 0x6000 | 0x800 | 1 = 0x6801.
        /// </summary>
        CALG_RC4 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_STREAM | (uint)CryptAlgSID.ALG_SID_RC4),
        CALG_SEAL = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_STREAM | (uint)CryptAlgSID.ALG_SID_SEAL),
        CALG_DH_SF = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_DH | (uint)CryptAlgSID.ALG_SID_DH_SANDF),
        CALG_DH_EPHEM = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_DH | (uint)CryptAlgSID.ALG_SID_DH_EPHEM),
        CALG_AGREEDKEY_ANY = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_DH | (uint)CryptAlgSID.ALG_SID_AGREED_KEY_ANY),
        CALG_KEA_KEYX = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_DH | (uint)CryptAlgSID.ALG_SID_KEA),
        /// <summary>
        /// Pairs the key-exchange class with the MD5 sub-identifier and no type bits: 0xA000 | 3 =
        /// 0xA003.
        /// </summary>
        CALG_HUGHES_MD5 = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_MD5),
        CALG_SKIPJACK = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_SKIPJACK),
        CALG_TEK = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_TEK),
        CALG_CYLINK_MEK = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_CYLINK_MEK),
        CALG_SSL3_SHAMD5 = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_SSL3SHAMD5),
        /// <summary>
        /// The secure-channel entries share class 0x4000 and type 0xC00 and differ only in
        /// sub-identifier, so CALG_SSL3_MASTER is 0x4C01.
        /// </summary>
        CALG_SSL3_MASTER = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_SSL3_MASTER),
        CALG_SCHANNEL_MASTER_HASH = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_SCHANNEL_MASTER_HASH),
        CALG_SCHANNEL_MAC_KEY = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_SCHANNEL_MAC_KEY),
        CALG_SCHANNEL_ENC_KEY = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_SCHANNEL_ENC_KEY),
        CALG_PCT1_MASTER = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_PCT1_MASTER),
        CALG_SSL2_MASTER = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_SSL2_MASTER),
        CALG_TLS1_MASTER = ((uint)CryptAlgClass.ALG_CLASS_MSG_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_SECURECHANNEL | (uint)CryptAlgSID.ALG_SID_TLS1_MASTER),
        CALG_RC5 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_RC5),
        CALG_HMAC = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_HMAC),
        CALG_TLS1PRF = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_TLS1PRF),
        CALG_HASH_REPLACE_OWF = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_HASH_REPLACE_OWF),
        CALG_AES_128 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_AES_128),
        CALG_AES_192 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_AES_192),
        /// <summary>
        /// Works out as 0x6000 | 0x600 | 16 = 0x6610.
        /// </summary>
        CALG_AES_256 = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_AES_256),
        CALG_AES = ((uint)CryptAlgClass.ALG_CLASS_DATA_ENCRYPT | (uint)CryptAlgType.ALG_TYPE_BLOCK | (uint)CryptAlgSID.ALG_SID_AES),
        /// <summary>
        /// The SHA-2 hashes use the hash class with type zero, so CALG_SHA_256 is 0x8000 | 12 =
        /// 0x800C.
        /// </summary>
        CALG_SHA_256 = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_SHA_256),
        CALG_SHA_384 = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_SHA_384),
        CALG_SHA_512 = ((uint)CryptAlgClass.ALG_CLASS_HASH | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_SHA_512),
        CALG_ECDH = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_DH | (uint)CryptAlgSID.ALG_SID_ECDH),
        CALG_ECMQV = ((uint)CryptAlgClass.ALG_CLASS_KEY_EXCHANGE | (uint)CryptAlgType.ALG_TYPE_ANY | (uint)CryptAlgSID.ALG_SID_ECMQV),
        /// <summary>
        /// Reuses the DSS type, giving 0x2000 | 0x200 | 3 = 0x2203.
        /// </summary>
        CALG_ECDSA = ((uint)CryptAlgClass.ALG_CLASS_SIGNATURE | (uint)CryptAlgType.ALG_TYPE_DSS | (uint)CryptAlgSID.ALG_SID_ECDSA),
    }

    /// <summary>
    /// 算法类型
    /// </summary>
    public enum CryptAlgClass : uint
    {
        /// <summary>
        /// Class values are already shifted into bits 13 to 15, running from 1 &lt;&lt; 13 = 0x2000
        /// up to 5 &lt;&lt; 13 = 0xA000.
        /// </summary>
        ALG_CLASS_ANY = (0),
        ALG_CLASS_SIGNATURE = (1 << 13),
        ALG_CLASS_MSG_ENCRYPT = (2 << 13),
        ALG_CLASS_DATA_ENCRYPT = (3 << 13),
        ALG_CLASS_HASH = (4 << 13),
        ALG_CLASS_KEY_EXCHANGE = (5 << 13),
        /// <summary>
        /// 7 &lt;&lt; 13 = 0xE000 sets all three class bits.
        /// </summary>
        ALG_CLASS_ALL = (7 << 13)
    }

    /// <summary>
    /// 算法分类
    /// </summary>
    public enum CryptAlgSID : uint
    {
        /// <summary>
        /// Sub-identifiers are numbered within each family, so the same number recurs: 1 is
        /// RSA_PKCS, DSS_PKCS, DES, RC4 and MD2. Only the class and type bits combined in CryptAlg
        /// tell them apart, and Enum.ToString on a shared value may return any of its names.
        /// </summary>
        ALG_SID_ANY = (0),

        ALG_SID_RSA_ANY = 0,
        ALG_SID_RSA_PKCS = 1,
        ALG_SID_RSA_MSATWORK = 2,
        ALG_SID_RSA_ENTRUST = 3,
        ALG_SID_RSA_PGP = 4,

        ALG_SID_DSS_ANY = 0,
        ALG_SID_DSS_PKCS = 1,
        ALG_SID_DSS_DMS = 2,
        ALG_SID_ECDSA = 3,

        /// <summary>
        /// These are the block-cipher sub-identifiers. This run skips 10 and 11, which SKIPJACK and
        /// TEK take further down.
        /// </summary>
        ALG_SID_DES = 1,
        ALG_SID_3DES = 3,
        ALG_SID_DESX = 4,
        ALG_SID_IDEA = 5,
        ALG_SID_CAST = 6,
        ALG_SID_SAFERSK64 = 7,
        ALG_SID_SAFERSK128 = 8,
        ALG_SID_3DES_112 = 9,
        ALG_SID_CYLINK_MEK = 12,
        ALG_SID_RC5 = 13,
        ALG_SID_AES_128 = 14,
        ALG_SID_AES_192 = 15,
        ALG_SID_AES_256 = 16,
        ALG_SID_AES = 17,

        ALG_SID_SKIPJACK = 10,
        ALG_SID_TEK = 11,

        /// <summary>
        /// RC2 is a block sub-identifier while RC4 and SEAL are stream ones. RC2 and SEAL can
        /// therefore both be 2 and still give different identifiers, 0x6602 and 0x6802.
        /// </summary>
        ALG_SID_RC2 = 2,
        ALG_SID_RC4 = 1,
        ALG_SID_SEAL = 2,

        /// <summary>
        /// These sub-identifiers go with the DH type under the key-exchange class, so CALG_DH_EPHEM
        /// is 0xA000 | 0xA00 | 2 = 0xAA02.
        /// </summary>
        ALG_SID_DH_SANDF = 1,
        ALG_SID_DH_EPHEM = 2,
        ALG_SID_AGREED_KEY_ANY = 3,
        ALG_SID_KEA = 4,
        ALG_SID_ECDH = 5,

        /// <summary>
        /// SHA and SHA1 are both 4 here, which matches the duplicated CryptAlg entries.
        /// </summary>
        ALG_SID_MD2 = 1,
        ALG_SID_MD4 = 2,
        ALG_SID_MD5 = 3,
        ALG_SID_SHA = 4,
        ALG_SID_SHA1 = 4,
        ALG_SID_MAC = 5,
        ALG_SID_RIPEMD = 6,
        ALG_SID_RIPEMD160 = 7,
        ALG_SID_SSL3SHAMD5 = 8,
        ALG_SID_HMAC = 9,
        ALG_SID_TLS1PRF = 10,
        ALG_SID_HASH_REPLACE_OWF = 11,
        ALG_SID_SHA_256 = 12,
        ALG_SID_SHA_384 = 13,
        ALG_SID_SHA_512 = 14,

        ALG_SID_SSL3_MASTER = 1,
        ALG_SID_SCHANNEL_MASTER_HASH = 2,
        ALG_SID_SCHANNEL_MAC_KEY = 3,
        ALG_SID_PCT1_MASTER = 4,
        ALG_SID_SSL2_MASTER = 5,
        ALG_SID_TLS1_MASTER = 6,
        ALG_SID_SCHANNEL_ENC_KEY = 7,

        /// <summary>
        /// Used with the key-exchange class and no type bits, giving CALG_ECMQV = 0xA001.
        /// </summary>
        ALG_SID_ECMQV = 1,
    }

    /// <summary>
    /// 算法分类
    /// </summary>
    public enum CryptAlgType : uint
    {
        /// <summary>
        /// Type values are shifted by 9, from 1 &lt;&lt; 9 = 0x200 up to 6 &lt;&lt; 9 = 0xC00, all
        /// below the lowest class bit at 0x2000.
        /// </summary>
        ALG_TYPE_ANY = (0),
        ALG_TYPE_DSS = (1 << 9),
        ALG_TYPE_RSA = (2 << 9),
        ALG_TYPE_BLOCK = (3 << 9),
        ALG_TYPE_STREAM = (4 << 9),
        ALG_TYPE_DH = (5 << 9),
        ALG_TYPE_SECURECHANNEL = (6 << 9)
    }

}
