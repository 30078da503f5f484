<?xml version="1.0" encoding="utf-8"?>
<!-- Item listing over the Export XML: the CSV Description of each item and the Listing
     Preview. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Export">
    <html>
      <head><title>Listing</title></head>
      <body>
        <xsl:if test="not(ExportItems/ExportItem)">
          <p>No item has this number.</p>
        </xsl:if>
        <xsl:for-each select="ExportItems/ExportItem">
          <h1><xsl:value-of select="InventoryItem/Title" /></h1>
          <p><xsl:value-of select="InventoryItem/Description" /></p>
          <xsl:for-each select="Pictures/string">
            <p><img src="{.}" alt="" /></p>
          </xsl:for-each>
          <p>
            Item Number: <xsl:value-of select="InventoryItem/ItemNumber" /><br />
            Shipping: <xsl:value-of select="format-number(InventoryItem/ShippingFee, '#,##0.00')" />
          </p>
        </xsl:for-each>
        <xsl:if test="Terms != ''">
          <h2>Terms</h2>
          <p><xsl:value-of select="Terms" /></p>
        </xsl:if>
        <p>
          <xsl:value-of select="Seller/Name" /><br />
          <xsl:value-of select="Seller/City" />, <xsl:value-of select="Seller/State" /><xsl:text> </xsl:text><xsl:value-of select="Seller/Zip" />
        </p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
