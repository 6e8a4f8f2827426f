namespace Algorithm
{
    /// <summary>
    /// Siralamada kullanilacak kriterler
    /// </summary>
    public enum TAlgorithmSortType
    {
        /// <summary>
        /// Önce biten yapılmalı
        /// </summary>
        alEDD,
        /// <summary>
        /// Sonra biten yapılmalı
        /// </summary>
        alLDD,
        /// <summary>
        /// Küçük setup önce yapılmalı
        /// </summary>
        alMINSETUP,
        /// <summary>
        /// Büyük setup önce yapılmalı
        /// </summary>
        alMAXSETUP,
        /// <summary>
        /// Küçük süreli önce yapılmalı
        /// </summary>
        alSPT,
        /// <summary>
        /// Büyük süreli önce yapılmalı
        /// </summary>
        alLPT,
        /// <summary>
        /// sıra no küçük olanlar daha önemlidir
        /// </summary>
        alPRODORPRIASC,
        /// <summary>
        /// sıra no büyük olanlar daha önemlidir
        /// </summary>
        alPRODORPRIDESC,
        /// <summary>
        /// kalan faaliyet sayısı az olan önemlidir
        /// </summary>
        alREMOPASC,
        /// <summary>
        /// kalan faaliyet sayısı çok olan önemlidir
        /// </summary>
        alREMOPDESC,
        /// <summary>
        /// kriter seçilmemiş; sıralamada teslim tarihi gibi davranır
        /// </summary>
        NONE
    }
}
